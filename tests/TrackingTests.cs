/*
 * Checks by the printed lines how finding and losing targets shows and hides their children,
 * spawns one model per scene, frees the model in photo mode, removes temporary panels before any
 * target is found and cycles the models.
 */
using System.Text.RegularExpressions;
using Xunit;
using static Start;

/// <summary>Jobs 1-4: tracking and models (DefaultTrackableEventHandler, lockarHandler).</summary>
public class TrackingTests
{
    [Fact]
    public void TargetFoundShowsItsChildrenAndSpawnsItsModelOnceOnIt()
    {
        // poster1 is found twice and poster2 once, yet only ModelA is expected: a further sighting
        // spawns nothing while a model exists.
        string output = Run("found poster1", "found poster1", "show Board1", "show ModelA(Clone)", "found poster2", "show ModelB(Clone)");
        Ordered(output, "Board1 active=True", "MeshRenderer enabled=True", "Collider enabled=True",
            "ModelA(Clone) active=True", "position=(1.0, 0.0, 2.0)", "ModelB(Clone) is not in the scene");
        Assert.Single(Regex.Matches(output, @"ModelA\(Clone\) active"));
    }

    [Fact]
    public void TargetLostHidesItsChildrenAndInPhotoModeFreesTheModelClaim()
    {
        // The first loss only hides renderers and colliders; in photo mode losing poster2 removes
        // ModelA, and after closing, poster2 spawns ModelB.
        string output = Run("found poster1", "lost poster1", "show Board1", "show ModelA(Clone)",
            "found poster1", "found poster2", Open, "lost poster2", "show ModelA(Clone)",
            "call Canvas ClickListner.CloseTakePicture", "found poster2", "show ModelB(Clone)");
        Ordered(output, "Board1 active=True", "MeshRenderer enabled=False", "Collider enabled=False", "ModelA(Clone) active=True",
            "ModelA(Clone) is not in the scene", "ModelB(Clone) active=True");
    }

    [Fact]
    public void TempPanelsAreDestroyedUntilATargetIsFound()
    {
        // A panel made before any target is gone after one frame; one made after "found poster1"
        // stays.
        string output = Run("call Canvas ClickListner.Instantiate TempPanel", "frames 1", "show TempPanel(Clone)",
            "found poster1", "call Canvas ClickListner.Instantiate TempPanel", "frames 1", "show TempPanel(Clone)");
        Ordered(output, "TempPanel(Clone) is not in the scene", "TempPanel(Clone) active=True");
    }

    [Fact]
    public void ChangeModelSpawnsTheNextModelAtTheNextSightingCycling()
    {
        string change = "call Canvas AttachCamera.LoadLevel next";
        // Each change removes the current model, and the next sighting spawns the next one, going
        // from ModelC back to ModelA.
        string output = Run("found poster1", change, "show ModelA(Clone)", "found poster1", "show ModelB(Clone)",
            change, "found poster1", "show ModelC(Clone)", change, "found poster1", "show ModelA(Clone)");
        Ordered(output, "ModelA(Clone) is not in the scene", "ModelB(Clone) active=True", "ModelC(Clone) active=True", "ModelA(Clone) active=True");
    }
}
