/*
 * Draws an immediate-mode camera overlay for an AR view and turns a shutter press into a saved
 * screenshot with share, save and retake actions. Start loads button textures from Resources,
 * sizes each button as a fraction of the screen, and seeds string flags in PlayerPrefs. OnGUI
 * reads and writes those flags on every GUI event, so PlayerPrefs acts as state shared with other
 * scripts. A capture runs across several OnGUI calls: Pcount counts calls until the screen is read
 * into capturedTexture, captureanimove slides the preview in, and retake resets the flags.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Vuforia;

public class GuiFuctions : MonoBehaviour
{
	//default theme
	public Texture2D txtbg;
	public Texture2D txtTabempty;
	public Texture2D txtTab1;
	public Texture2D txtTab2;
	public Texture2D txtTab3;
	public Texture2D txtzalvolia;
	
	// facebook - twitter - email - image - video//
	public GameObject calalist;
	public GameObject celelist;
	public GameObject galleryList;
	// instruction preff //
	public GameObject Instru_pref; 	
	public Texture2D tracerTexture;	
	public Texture2D tracerscanTexture;	
	/// <summary>
	/// Set once the matching share action has run for the current capture; that button then ignores
	/// clicks until retake clears the flag.
	/// </summary>
	private bool fbpost = false;
	private bool twitterpost = false;
	private bool mailTopost = false;
	private bool saveTogallerypost = false;
	private bool startVisible = false;
	/// <summary>
	/// Counts OnGUI calls since a capture began. The screen is read when it reaches 3 or 5,
	/// depending on the branch, and retake sets it back to 0.
	/// </summary>
	private int Pcount = 0;
	private byte[] bytes;
	/// <summary>
	/// Path of the PNG written for the latest capture. It is also passed to the email composer, and
	/// saveToGallery only acts once it is non-null.
	/// </summary>
	private string CurrentImagefilePath;
	private bool canComposefbSheet = false;
	// Camera button buttons and instant photo capture//
	public Texture2D backTex;
	public Texture2D backClickTex;
	public Texture2D closeTex;
	public Texture2D closeClickTex;
	public static Texture2D flashLightTex;
	public Texture2D flashLightClickTex;
	public Texture2D shareTex;
	public Texture2D shareClickTex;
	public Texture2D popuptex;
	public Texture2D fbtex;
	public Texture2D fbgraytex;
	
	public Texture2D twittertex;
	public Texture2D twittergraytex;
	public Texture2D mailTotex;
	public Texture2D mailTograytex;
	public Texture2D fbtexR;
	public Texture2D twittertexR;
	public Texture2D mailTotexR;
	public Texture2D saveTotexR;
	public Texture2D retaketex;
	public Texture2D retakeclicktex;
	public Texture2D capturedTexture;
	
	public Texture2D camflashtex;
	public Texture2D camflashtex1;
	public Texture2D bordertex;
	public Texture2D savetoGalleryTex;
	public Texture2D savetoGalleryGrayTex;
	public Texture2D saveCouponstTex;
	public Texture2D txtTabtitle;
	public Texture2D txtbtn;
	public Texture2D brivitoWaterMarkTex;
	public Texture2D couponbgTex;
	public Texture2D couponCaptureTex;
	public Texture2D doneTex;
	public Texture2D backButtonTex;
	public Texture2D nextbtntex;
	public static Texture2D[] mGuiStar;
	public static int  tabid=2;
	private Rect shareRect;
	private Rect popupRect;
	private Rect fbRect;
	private Rect twitterRect;
	private Rect mailToRect;
	private Rect retakeRect;	
	private Rect fullRect;	
	private Rect captureRect;	
	[HideInInspector]
	public Rect closeRect;
	private Rect flashRect;
	private Rect nextbtnRect;
	private Rect mGuiStarRect;	
	private Rect savetoGalleryRect;
	private Rect brivitoWaterMarkRect;
	private Rect tracerRectnew;	
	private Rect doneRect;
	private Rect backButtonRect;
	public AudioClip camSound;
	public AudioClip otherSound;
	private Rect tabRect=new Rect(0,Screen.height/1.17f,Screen.width,Screen.height/6.8f);
	private Rect bgRect=new Rect(0,0,Screen.width,Screen.height);
	/// <summary>
	/// Static, and read together with buttonVisible to decide whether the shutter button is shown.
	/// </summary>
	public static bool enabledGUI =false;
	private bool instacheck =true;
	public static bool capturedone=false;
	private bool buttonVisible=true;
	/// <summary>
	/// Divisor for the preview's top edge, y = Screen.height / captureanimove. A value of 1 puts
	/// the preview at the bottom edge and 39.5 puts it near the top; it grows by 0.5 per OnGUI call
	/// while a capture is shown.
	/// </summary>
	private float captureanimove=1;
	public static bool closePopupEnable = false;
	[HideInInspector]
	public static bool capturepressed=false;
	/// <summary>
	/// Both are dereferenced in OnGUI's UITakePictures path and in CloseUITakePicture, so they must
	/// be assigned before those run.
	/// </summary>
	public static TrackableBehaviour mTrackableBehaviour;
	public static GameObject currentTracker;
	public int n;
    
    //Coupons Pass Data
    public bool isCouponsFlag = false;
    public string couponManagementWebCallURL;
    public bool useFacebookCondition;
    public bool useTwitterCondition;
    public string couponSchemaName;
    private string CouponCode;
    private bool showCoupon;
    private bool downloadCouponsPlsWait;
    private bool loadingCoupons;
    private Rect toptabRect= new Rect(0,0,Screen.width,Screen.height/10);
    private bool fbPostStatus;
    private bool twPostStatus;
    private int fbDisplayCount;
	private Rect statusRect;
	//Coupons
    
    //instruction overlay
    public Texture2D instructionTexture;
    /// <summary>
    /// Static, so the torch button's current texture is shared by every instance of this component.
    /// </summary>
    public static GUIStyle flashBtnStyle = new GUIStyle ();
	public GUIStyle sharebtnstyle = new GUIStyle ();
	public GUIStyle retakebtnstyle =new GUIStyle ();
	public GUIStyle fbbtnstyle = new GUIStyle ();
	public GUIStyle twrbtnstyle = new GUIStyle ();
	public GUIStyle mailTobtnstyle = new GUIStyle ();
	public GUIStyle closeBtnStyle =new GUIStyle ();
	public GUIStyle backbtnstyle= new GUIStyle ();
	public GUIStyle savetoGallerybtnstyle =new GUIStyle();
	public GUIStyle doneButton =new GUIStyle();
	public GUIStyle backButtonStyle =new GUIStyle();
	public Font bigtit_small;
	public Font tit_small;
	public GUIStyle bigtitle_style = new GUIStyle();
	public GUIStyle title_style =new GUIStyle();
	public GUIStyle detailStyle =new GUIStyle();
	public GUIStyle couponLable=new GUIStyle();
	public GUIStyle couponLable1=new GUIStyle();
	private float offsetColor=1.0f;
	private int couponCapCount=1;
	
	Dictionary <string,object> dicUpper;
	public Dictionary <string,object> dicsend= new Dictionary <string,object>();
	public Dictionary <string,string> couponSchemaDict;
	
	
	private string shareStatusDisplay=string.Empty;
	private string lastResponse;
	private bool created=false;
	private bool trackerlost_ongui=true;
	
	private bool couponImageLocal=true;
	public static GameObject suiteCanvas;
   
    private GameObject captureCanvas;
    private GameObject instantiatedGo;
    private bool donePressed=false;
    private int count = 0;
    private float time;
    /// <summary>
    /// Set by CreatePicturesDirectory in Start; saveTempGallery writes its copies here.
    /// </summary>
    private string localPicturesPath;
    
    private Rect tracerRect;
    
	private string[] permissions;
	private bool autoFocus=false;
	private Rect touchRect;
	private Texture2D taptex;
	private string galleryTempPath;
	
	public bool instructionOverlayEnable=true;
	public Dictionary <string,string> essentialTrackerMapDict=new Dictionary<string, string>();
	
	private float tracerVal=0.003f;

	void Start ()
	{

		// Runs first so localPicturesPath is ready before any save can happen.
		CreatePicturesDirectory ();




		EtceteraAndroid.setAlertDialogTheme(5);






		// On screens narrower than 400 pixels the text styles switch to the smaller fonts.
		if (Screen.width < 400) {

			bigtitle_style.font=bigtit_small;
			title_style.font=tit_small;
			detailStyle.font=tit_small;
			couponLable.font=tit_small;
			couponLable1.font=tit_small;
		}
	
		// These string flags are the state OnGUI tests on each event. PlayerPrefs.GetString
		// returns an empty string for a key never set, which matches neither "true" nor "false".
		enabledGUI = true;
		PlayerPrefs.SetString ("flashlightsupport", "true");
		PlayerPrefs.SetString ("viewGallery", "false");
		PlayerPrefs.SetString ("GONETOARMODE", "FALSE");
		PlayerPrefs.SetString ("enablebackflash", "true");
		PlayerPrefs.SetString ("flashlightenable", "false");
		PlayerPrefs.SetString ("retakeEnabled", "false");
		PlayerPrefs.SetString ("CamerabuttonVisible", "true");

		shareTex=	(Texture2D)Resources.Load ("Camera_unclick");
		shareClickTex = (Texture2D)Resources.Load ("Camera_onclick");

		popuptex = (Texture2D)Resources.Load ("overlay");
		fbtex = (Texture2D)Resources.Load ("fb");
		fbgraytex = (Texture2D)Resources.Load ("fbgray");
		
		twittertex = (Texture2D)Resources.Load ("Twitter");
		twittergraytex = (Texture2D)Resources.Load ("Twittergray");
		mailTotex = (Texture2D)Resources.Load ("email");
		mailTograytex = (Texture2D)Resources.Load ("emailgray");
		retaketex = (Texture2D)Resources.Load ("but_retakel_unclick");
		retakeclicktex = (Texture2D)Resources.Load ("but_retakel_onclick");
		
		camflashtex = (Texture2D)Resources.Load ("camflash");
		camflashtex1 = (Texture2D)Resources.Load ("camflash2");
		
		flashLightTex = (Texture2D)Resources.Load ("flashunclick");
		flashLightClickTex = (Texture2D)Resources.Load ("flashonclick");
		closeTex = (Texture2D)Resources.Load ("closeunclick");
		closeClickTex = (Texture2D)Resources.Load ("closeonclick");
		
		backTex = (Texture2D)Resources.Load ("backunclick");
		backClickTex = (Texture2D)Resources.Load ("backonclick");
		
		nextbtntex = (Texture2D)Resources.Load ("nextbtn");
		
		bordertex =(Texture2D)Resources.Load("saveprev");
		camSound = (AudioClip)Resources.Load ("Audio/capturesound");
		otherSound = (AudioClip)Resources.Load ("Audio/opSound");
		savetoGalleryTex = (Texture2D)Resources.Load ("save");
		savetoGalleryGrayTex = (Texture2D)Resources.Load ("savegray");
        brivitoWaterMarkTex = (Texture2D)Resources.Load("poweredbyBriviTo");
        doneTex = (Texture2D)Resources.Load("done");
        backButtonTex = (Texture2D)Resources.Load("back");
				// The R textures hold what each share button currently shows; a button is swapped
				// to its gray version after use and back on retake.
				fbtexR = fbtex;
		twittertexR = twittertex;
		mailTotexR = mailTotex;
		saveTotexR = savetoGalleryTex;

		sharebtnstyle.active.background=shareClickTex;
		sharebtnstyle.normal.background=shareTex;	
		fbbtnstyle.normal.background = fbtexR;
		twrbtnstyle.normal.background = twittertexR;
		mailTobtnstyle.normal.background = mailTotexR;
		savetoGallerybtnstyle.normal.background = saveTotexR;
		retakebtnstyle.normal.background = retaketex;
		retakebtnstyle.active.background = retakeclicktex;
		closeBtnStyle.normal.background = closeTex;
		closeBtnStyle.active.background = closeClickTex;
		flashBtnStyle.normal.background=flashLightTex;
		backbtnstyle.normal.background = backTex;
		backbtnstyle.active.background = backClickTex;
		
		savetoGallerybtnstyle.normal.background = savetoGalleryTex;
        doneButton.normal.background = doneTex;
        backButtonStyle.normal.background = backButtonTex;
		
				
		
		
		PlayerPrefs.SetString ("flashlightenable", "false");
		PlayerPrefs.SetString ("retakeEnabled", "false");
		
		// Only portrait sets shareRect; in any other orientation it keeps its default all-zero
		// value.
		if (Screen.orientation == ScreenOrientation.Portrait) {
			shareRect=new Rect(Screen.width/2f - Screen.width/6/2,Screen.height - Screen.height/7f,Screen.width/6,Screen.height/16.7f);
		}
		
		// Every rect is a fraction of the screen size at the time Start runs, so they are not
		// recomputed if the resolution or orientation changes later.
		popupRect = new Rect(Screen.width / 2 - Screen.width / 3,
						Screen.height - Screen.height / 3.8f,
						(Screen.width / 2 + Screen.width / 5),
						Screen.height / 3.9f);

		fbRect = new Rect(Screen.width / 5f,
			Screen.height - Screen.height / 4.3f,
			Screen.width / 8,
			Screen.height / 12);

		twitterRect = new Rect(Screen.width / 2.75f,
			Screen.height - Screen.height / 4.3f,
			Screen.width / 8,
			Screen.height / 12);

		mailToRect = new Rect(Screen.width / 3f,
			Screen.height - Screen.height / 4.3f,
			Screen.width / 8,
			Screen.height / 12);

		// With a 1080-pixel-wide screen, mailToRect starts at x = 360 and is 135 wide, so this
		// gives 360 + 135 + 120 = 615, leaving a gap of Screen.width / 9 between the two buttons.
		savetoGalleryRect=new Rect(mailToRect.x +Screen.width / 8f + Screen.width / 9f,
			Screen.height - Screen.height / 4.3f,
			Screen.width /8,
			Screen.height / 12);
		
		retakeRect = new Rect(Screen.width / 3 + Screen.width / 60,
			Screen.height - Screen.height / 7.5f,
			Screen.width / 3,
			Screen.height / 10);

		fullRect=new Rect(0,0,Screen.width,Screen.height);
		
		// Width and height both come from Screen.width, so the button is square.
		closeRect = new Rect(Screen.width / 40,
			Screen.height / 50,
			Screen.width / 6,
			Screen.width / 6);
		
		flashRect=new Rect(Screen.width-Screen.width/7,Screen.height/50,Screen.width/10,Screen.width/10);
		
		nextbtnRect=new Rect(Screen.width - Screen.width/9,
			Screen.height/2 - Screen.height/15,
			Screen.width/10,
			Screen.height/17);

		// Assigns the same rectangle to both mGuiStarRect and mailToRect; savetoGalleryRect is
		// then rebuilt from it with the same values as above.
		mGuiStarRect=mailToRect = new Rect(Screen.width / 3f,
			Screen.height - Screen.height / 4.3f,
			Screen.width / 8,
			Screen.height / 12);

		savetoGalleryRect=new Rect(mailToRect.x +Screen.width / 8f + Screen.width / 9f,
			Screen.height - Screen.height / 4.3f,
			Screen.width /8,
			Screen.height / 12);
		
		captureRect=new Rect(0,0,Screen.width,Screen.height);
		brivitoWaterMarkRect = new Rect(Screen.width - Screen.width / 3f, (Screen.height - Screen.height / 7f), Screen.width / 3, Screen.height / 6);

		tracerRectnew= new Rect(Screen.width/3.225f,Screen.height/2 + Screen.height/10,Screen.width/2.6f,Screen.height/16);
		tracerRect= new Rect(Screen.width/2 - Screen.width/10, Screen.height/2 - Screen.width/10,Screen.width/5,Screen.width/5);
		

		
		doneRect = new Rect(Screen.width / 3 + Screen.width / 60,
			Screen.height - Screen.height / 7.5f,
			Screen.width / 6,
			Screen.width / 6);
		
		backButtonRect=new Rect(Screen.width / 40,
			Screen.height / 50,
			Screen.width / 6,
			Screen.width / 6);
		
		// The torch starts off, matching the "flashlightenable" flag stored as "false" above.
		CameraDevice.Instance.SetFlashTorchMode(false);
		PlayerPrefs.SetString ("PhotoStarvisible", "false");
		PlayerPrefs.SetString ("UITakePictures", "false");

		// GetInt returns 0 for a missing key, so the first launch stores 1 and each later Start
		// adds one.
		int instcount = PlayerPrefs.GetInt ("instcount");


			instcount = instcount + 1;

		PlayerPrefs.SetInt ("instcount", instcount);
		
		PlayerPrefs.SetString ("homescreenEnable", "false");
		PlayerPrefs.SetString ("tracerStatus", "visible");
		PlayerPrefs.SetString ("enablebackflash", "true");
		if (!Directory.Exists (Application.persistentDataPath + "/img/ZalvoLias")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/img/ZalvoLias");

		}
		if (!Directory.Exists (Application.persistentDataPath + "/img/ZalvoLias")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/img/ZalvoLias");
		}
		
		
		
		// SetFocusMode returns false when the device lacks continuous autofocus. In that case
		// Update uses tap-to-focus instead, and the hint texture and its rect are loaded.
		if(CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO))
		{
			autoFocus=true;

		}
		else
		{
			taptex	=	(Texture2D)Resources.Load("taptofocusnew");
			touchRect	= new Rect(Screen.width/3, Screen.height/2 + Screen.width/10,Screen.width/3,Screen.width/4);
		}
		
	}

	void CallFBInit(){
	}
	
	private void OnInitComplete()
    {
	}
	
	private void OnHideUnity(bool isGameShown)
    {
	}
	
	
	void CallFBLogin()
    {
	}
	
	void CallFBLoginForPublish()
    {
	}
	
	void CallFBLogout()
    {
	}
		
	void Update ()
	{
		if (Application.platform == RuntimePlatform.Android) {
			if (!autoFocus) {

				// Input.GetTouch(0) throws when no finger is on the screen, so the call is
				// wrapped. Each new touch triggers one autofocus pass.
				try {
					if (Input.GetTouch (0).phase == TouchPhase.Began) {
						CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);

					}
				} catch (Exception) {
				}
			}
			// On Android the back key arrives as KeyCode.Escape, and the answer to the prompt
			// comes back through alertButtonClickedEvent. No quit prompt is shown while a captured
			// photo is on screen.
			if (!capturedone) {
				if (Input.GetKeyUp (KeyCode.Escape)) {
					EtceteraAndroid.showAlert ("Alert", "Do you really want to quit?", "Yes", "Cancel");
				}
			}
		}
	}
	
	void OnGUI ()
	{
	
		// OnGUI runs once per GUI event (layout, repaint, input), often several times a frame.
		// Every counter and animation step below therefore advances per call, not per frame.
		if (PlayerPrefs.GetString ("homescreenEnable") == "false") {
			if (PlayerPrefs.GetString ("UITakePictures") == "true") {
				buttonVisible = true;
				PlayerPrefs.SetString ("tracerStatus", "invisible");
				// This runs once per take: the trackable is disabled here, so the condition fails
				// on later calls until retake or CloseUITakePicture enables it again.
				if (mTrackableBehaviour.TrackableName == PlayerPrefs.GetString ("currentTrackable") && mTrackableBehaviour.enabled) {

					DefaultTrackableEventHandler handler = currentTracker.GetComponent<DefaultTrackableEventHandler> ();
					handler.OnTrackingLost ();
					PlayerPrefs.SetString ("Destroy", "true");
					mTrackableBehaviour.enabled = false;	
					enabledGUI = true;
				}
				
			}
			if (!capturepressed) {
				if (enabledGUI && buttonVisible) {
					if (PlayerPrefs.GetString ("UITakePictures") == "true" && PlayerPrefs.GetString ("retakeEnabled") == "false") {
						// GUI.Button returns true on the call that handles the click. The press
						// shows a progress dialog, plays the shutter sound, hides each child of
						// the object named "Hide", and switches OnGUI to the capture path; the
						// screen is read on later calls.
						if (GUI.Button (shareRect, string.Empty, sharebtnstyle)) {
							EtceteraAndroid.showProgressDialog("", "Please Wait...");
							AudioSource.PlayClipAtPoint (camSound, transform.position);
							
							PlayerPrefs.SetString ("enablebackflash", "false");
							time = Time.time;
							foreach (Transform go in GameObject.Find("Hide").transform) {
								go.gameObject.SetActive(false);
							}
							capturepressed=true;
							
							
							buttonVisible = false;
							
							
						}
					}
					
				}
				// The torch button flips the flag between "true" and "false", and the torch and
				// button texture follow it. The button is hidden while "enablebackflash" is not
				// "true", which the shutter press sets.
				if (PlayerPrefs.GetString ("enablebackflash") == "true" && PlayerPrefs.GetString ("flashlightsupport") == "true") {
					if (GUI.Button (flashRect, string.Empty, flashBtnStyle)) {
						AudioSource.PlayClipAtPoint (otherSound, transform.position);
						if (PlayerPrefs.GetString ("flashlightenable") == "false") {
							PlayerPrefs.SetString ("flashlightenable", "true");
							CameraDevice.Instance.SetFlashTorchMode (true);
							flashBtnStyle.normal.background=flashLightClickTex;
						
						} else if (PlayerPrefs.GetString ("flashlightenable") == "true") {
							CameraDevice.Instance.SetFlashTorchMode (false);
							PlayerPrefs.SetString ("flashlightenable", "false");
							flashBtnStyle.normal.background=flashLightTex;
						}
					}
				}
			}
			 else if (capturepressed) {
				// Capture path used when UITakePictures is not "true". Trace from Pcount 0: three
				// calls raise it to 1, 2 and 3 and draw camflashtex, camflashtex, then
				// camflashtex1. Two more calls raise it to 4 and 5 with no overlay, and the sixth
				// call reads the screen.
				if (PlayerPrefs.GetString ("UITakePictures") == "false") {
					GUI.DrawTexture (brivitoWaterMarkRect, brivitoWaterMarkTex, ScaleMode.ScaleToFit, true, 0);
					if (!capturedone) {
						if (Pcount == 5) {
							int width = Screen.width;
							int height = Screen.height;
							
							capturedTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);					
							capturedTexture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
							capturedTexture.Apply ();
							bytes = capturedTexture.EncodeToPNG ();
							
							// photoSerial is read and then advanced, so a stored 7 names this file
							// 7.png and leaves 8 for the next capture.
							int serial = PlayerPrefs.GetInt ("photoSerial");
							PlayerPrefs.SetInt ("photoSerial", serial + 1);
							string filename = serial + ".png";
							
							CurrentImagefilePath = Application.persistentDataPath + "/img/ZalvoLias/ _" + filename;
							saveScreenShot ();
							capturedone = true;
							// The torch goes off after the shot; retake turns it back on if
							// "flashlightenable" is still "true".
							CameraDevice.Instance.SetFlashTorchMode (false);
							
							
							
						} else {
							Pcount++;
						}
						
						
						if (Pcount < 3) {
							GUI.DrawTexture (fullRect, camflashtex, ScaleMode.StretchToFill, true, 1.0F);
						}
						if (Pcount == 3) {
							GUI.DrawTexture (fullRect, camflashtex1, ScaleMode.StretchToFill, true, 1.0F);
						}
					} else if (capturedone) {
						// Tracking stays off while the preview is shown; retake enables it again.
						if (mTrackableBehaviour != null) {
							if (mTrackableBehaviour.enabled) {
								mTrackableBehaviour.enabled = false;
								
							}
						}
						
						
						PlayerPrefs.SetString ("tracerStatus", "invisible");
						
						// Starting from 1 and adding 0.5 per call, it reaches 39.5 after 77 calls
						// and stops there.
						if (captureanimove < 39.5) {
							captureanimove = captureanimove + 0.5f;
						}
						
						
						// The preview and its border share x, top and width; only their heights
						// differ, so the border texture reaches further down than the photo.
						// Example: with Screen.height 1920 and captureanimove 20.5, the top sits
						// at about 93.7 pixels.
						captureRect = new Rect (Screen.width / 2 - Screen.width / 2.9f, Screen.height / captureanimove, (Screen.width / 2 + Screen.width / 5), (Screen.height / 2 + Screen.height / 5));
						
						GUI.DrawTexture (captureRect, capturedTexture, ScaleMode.StretchToFill, true, 0);
						GUI.DrawTexture (new Rect (Screen.width / 2 - Screen.width / 2.9f, Screen.height / captureanimove, (Screen.width / 2 + Screen.width / 5), Screen.height / 2 + Screen.height / 2.2f), bordertex, ScaleMode.StretchToFill, true, 0);
						// The buttons appear once captureanimove passes 20, which takes 39 calls
						// from the start value of 1 (1 + 39 times 0.5 = 20.5).
						if (captureanimove > 20) {
							// GUI.Button is evaluated first, so the button still draws and takes
							// the click while loadingCoupons or mailTopost is set; the click is
							// then ignored. After one use the button shows its gray texture until
							// retake.
							if (GUI.Button (mailToRect, string.Empty, mailTobtnstyle) && !loadingCoupons && !mailTopost) {
								AudioSource.PlayClipAtPoint (otherSound, transform.position);
								mailTopost = true;
								mailTotexR = mailTograytex;
								mailTobtnstyle.normal.background = mailTotexR;
								
								// mail //
								EtceteraAndroid.showEmailComposer (string.Empty, "My experience with BriviTo AR App!!", "Hey, <br/>Here is the picture taken using BriviTo AR App.<br/> You can download <a href=\"http://mweb.arphoto.example/downloadapp.html\"> BriviTo on Google Play/ App Store </a>.<br/><br/> For latest updates, follow us on facebook - <a href=\" https://www.facebook.com/arphotoapp " +
									"\">https://www.facebook.com/arphotoapp"
									, true, CurrentImagefilePath);
							}
							
							// saveTempGallery must run first, because it sets galleryTempPath, the
							// file that saveToGallery hands to the gallery.
							if (GUI.Button (savetoGalleryRect, string.Empty, savetoGallerybtnstyle) && !loadingCoupons && !saveTogallerypost) {
								
								AudioSource.PlayClipAtPoint (otherSound, transform.position);
								saveTogallerypost = true;
								saveTotexR = savetoGalleryGrayTex;
								savetoGallerybtnstyle.normal.background = saveTotexR;
								
								saveTempGallery ();
								saveToGallery ();
							}
							// Retake restores the live view. Tracking comes back on, the flags
							// reset, the captured texture is destroyed, Pcount and captureanimove
							// return to their start values, and every share button gets its color
							// texture back and becomes usable again.
							if (GUI.Button (retakeRect, string.Empty, retakebtnstyle) && !loadingCoupons) {
								AudioSource.PlayClipAtPoint (otherSound, transform.position);
								if (mTrackableBehaviour != null) {
									mTrackableBehaviour.enabled = true;
								}
								
								capturepressed = false;
								PlayerPrefs.SetString ("enablebackflash", "true");
								PlayerPrefs.SetString ("retakeEnabled", "false");
								capturedone = false;
								captureanimove = 1;
								// An unset key reads as an empty string, so enabledGUI goes false
								// only when both keys were stored as "false".
								if (PlayerPrefs.GetString ("PhotoStarvisible") == "false" &&
										PlayerPrefs.GetString ("lookEnable") == "false") {
									enabledGUI = false;
									PlayerPrefs.SetString ("GONETOARMODE", "FALSE");
									PlayerPrefs.SetString ("tracerStatus", "visible");
			
								} else {
									enabledGUI = true;
								}
								buttonVisible = true;
								Destroy (capturedTexture);
								if (PlayerPrefs.GetString ("flashlightenable") == "true") {
									CameraDevice.Instance.SetFlashTorchMode (true);
								}
								capturedone = false;
								Pcount=0;
								fbtexR = fbtex;
								twittertexR = twittertex;
								mailTotexR = mailTotex;
								saveTotexR = savetoGalleryTex;

								fbbtnstyle.normal.background = fbtexR;
								twrbtnstyle.normal.background = twittertexR;
								mailTobtnstyle.normal.background = mailTotexR;
								savetoGallerybtnstyle.normal.background = saveTotexR;
								fbpost = false;
								twitterpost = false;
								mailTopost = false;
								saveTogallerypost = false;
								
							}
						}
					}
				}
				
				if (PlayerPrefs.GetString ("UITakePictures") == "true") {
					// donePressed is set whenever no capture is done, so the test below reduces to
					// !capturedone. Trace from Pcount 0: three calls raise it to 3 and the fourth
					// reads the screen; this path draws no flash overlay.
					if (!capturedone){
						donePressed = true;
					}
					if (donePressed && !capturedone) {
						GUI.DrawTexture (brivitoWaterMarkRect, brivitoWaterMarkTex, ScaleMode.ScaleToFit, true, 0);
						if (Pcount == 3) {
							int width = Screen.width;
							int height = Screen.height;
							// RGB24 has no alpha channel, while the other capture path and
							// ScreenCapture use ARGB32.
							capturedTexture = new Texture2D (width, height, TextureFormat.RGB24, false);					
							capturedTexture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
							capturedTexture.Apply ();
							
							int serial = PlayerPrefs.GetInt ("photoSerial");
							PlayerPrefs.SetInt ("photoSerial", serial + 1);
							string filename = serial + ".png";
							
							// The file name is the trackable name, an underscore and the serial;
							// for example, a trackable named poster with serial 7 gives
							// poster_7.png.
							CurrentImagefilePath = Application.persistentDataPath + "/img/ZalvoLias/" + mTrackableBehaviour.TrackableName + "_" + filename;
							capturedone = true;
							saveScreenShot ();
						} else {
							Pcount++;
						}
					}
					if (capturedone) {
						// Closes the progress dialog opened by the shutter press; this runs on
						// every call while the preview is shown.
						EtceteraAndroid.hideProgressDialog();
						if (mTrackableBehaviour.enabled) {
							mTrackableBehaviour.enabled = false;							
						}
						
						PlayerPrefs.SetString ("tracerStatus", "invisible");
						if (captureanimove < 39.5) {
							captureanimove = captureanimove + 0.5f;
						}
						GUI.DrawTexture (brivitoWaterMarkRect, brivitoWaterMarkTex, ScaleMode.ScaleToFit, true, 0);
						captureRect = new Rect (Screen.width / 2 - Screen.width / 2.9f, Screen.height / captureanimove, (Screen.width / 2 + Screen.width / 5), (Screen.height / 2 + Screen.height / 5));
						GUI.DrawTexture (captureRect, capturedTexture, ScaleMode.StretchToFill, true, 0);
						GUI.DrawTexture (new Rect (Screen.width / 2 - Screen.width / 2.9f, Screen.height / captureanimove, (Screen.width / 2 + Screen.width / 5), Screen.height / 2 + Screen.height / 2.2f), bordertex, ScaleMode.StretchToFill, true, 0);
						if (captureanimove > 20) {

							if (GUI.Button (mailToRect, string.Empty, mailTobtnstyle) && !loadingCoupons && !mailTopost) {
								AudioSource.PlayClipAtPoint (otherSound, transform.position);
								mailTopost = true;
								mailTotexR = mailTograytex;								
								mailTobtnstyle.normal.background = mailTotexR;									
								
								EtceteraAndroid.showEmailComposer (string.Empty, "My experience with BriviTo AR App!!", "Hey, <br/>Here is the picture taken using BriviTo AR App.<br/> You can download <a href=\"http://mweb.arphoto.example/downloadapp.html\"> BriviTo on Google Play/ App Store </a>.<br/><br/> For latest updates, follow us on facebook - <a href=\" https://www.facebook.com/arphotoapp " +
									"\">https://www.facebook.com/arphotoapp"
									, true, CurrentImagefilePath);
							}
							
							if (GUI.Button (savetoGalleryRect, string.Empty, savetoGallerybtnstyle) && !loadingCoupons && !saveTogallerypost) {
								AudioSource.PlayClipAtPoint (otherSound, transform.position);
								saveTogallerypost = true;
								saveTotexR = savetoGalleryGrayTex;								
								savetoGallerybtnstyle.normal.background = saveTotexR;								
								saveTempGallery ();
								saveToGallery ();
							}
							// Unlike the retake in the other path, this one also destroys the
							// capture canvas and its prefab copy, and shows the objects under
							// "Hide" again.
							if (GUI.Button (retakeRect, string.Empty, retakebtnstyle) && !loadingCoupons) {
								AudioSource.PlayClipAtPoint (otherSound, transform.position);
								mTrackableBehaviour.enabled = true;
								
								capturepressed = false;
								Destroy (instantiatedGo);
								Destroy (captureCanvas);
								Destroy (capturedTexture);

								foreach (Transform go in GameObject.Find("Hide").transform) {
									go.gameObject.SetActive(true);
								}

								donePressed = false;
								created = false;
								PlayerPrefs.SetString ("TarckerLost", "false");
								
								PlayerPrefs.SetString ("enablebackflash", "true");
								PlayerPrefs.SetString ("retakeEnabled", "false");
								capturedone = false;
								captureanimove = 1;
								// UITakePictures was read as "true" on entering this branch and
								// nothing in between changes it, so the else arm runs and
								// enabledGUI ends up true.
								if (PlayerPrefs.GetString ("UITakePictures") == "false" &&
								    PlayerPrefs.GetString ("lookEnable") == "false") {
									enabledGUI = false;
									PlayerPrefs.SetString ("GONETOARMODE", "FALSE");
									PlayerPrefs.SetString ("tracerStatus", "visible");
								} else {
									enabledGUI = true;
								}
								
								buttonVisible = true;
								if (PlayerPrefs.GetString ("flashlightenable") == "true") {
									CameraDevice.Instance.SetFlashTorchMode (true);
								}
								capturedone = false;
								Pcount=0;
								fbtexR = fbtex;
								twittertexR = twittertex;
								mailTotexR = mailTotex;
								saveTotexR = savetoGalleryTex;

								fbbtnstyle.normal.background = fbtexR;
								twrbtnstyle.normal.background = twittertexR;
								mailTobtnstyle.normal.background = mailTotexR;
								savetoGallerybtnstyle.normal.background = saveTotexR;
								fbpost = false;
								twitterpost = false;
								mailTopost = false;
								saveTogallerypost = false;
								
							}
						}
					}
				}
			}
			
		}
	}
	
	/// <summary>
	/// A caller that yields on this coroutine resumes after the current frame has finished
	/// rendering.
	/// </summary>
	IEnumerator waitForScreenFlush ()
	{
		yield return new WaitForEndOfFrame ();
		
		yield break;
	}
	
	/// <summary>
	/// Forces a garbage collection every three seconds for as long as the coroutine runs. It stops
	/// only when stopped explicitly or when its GameObject is disabled or destroyed.
	/// </summary>
	IEnumerator clearMemory ()
	{
		while (true) {
			System.GC.Collect();
			yield return new WaitForSeconds(3);
		}
	}

	/// <summary>
	/// Takes an (error, result) pair: a null error counts as success and anything else as failure,
	/// and the only response is a toast.
	/// </summary>
	void completionHandler (string error, object result)
	{

		if (error != null)
		{
			EtceteraAndroid.showToast ("Oops!! Couldn't post Image", true);
		} else
		{
			EtceteraAndroid.showToast ("Image posted successfully!!", true);
		}
	
	}
	/// <summary>
	/// Encodes capturedTexture as PNG and writes it to CurrentImagefilePath, creating the capture
	/// folder first if it is absent. Both branches write the same bytes, and File.WriteAllBytes
	/// replaces any existing file. capturedTexture and CurrentImagefilePath must already be set.
	/// </summary>
	private void saveScreenShot ()
	{
		if (!Directory.Exists (Application.persistentDataPath + "/img/ZalvoLias")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/img/ZalvoLias");
			byte[] bytes = capturedTexture.EncodeToPNG ();
			File.WriteAllBytes (CurrentImagefilePath, bytes);
			
			
		} else {
			byte[] bytes = capturedTexture.EncodeToPNG ();
			File.WriteAllBytes (CurrentImagefilePath, bytes);
		}
	}
	
	/// <summary>
	/// Writes a second PNG copy of the capture into localPicturesPath. It reads photoSerial after
	/// the capture has advanced it, so a photo saved as 7.png in the capture folder is copied here
	/// as 8.png.
	/// </summary>
	private void saveTempGallery()
	{
		
		int serial = PlayerPrefs.GetInt ("photoSerial");
		string filename = serial + ".png";
		
		
		// The gallery copy is written into the folder that CreatePicturesDirectory picked: a shared one,
		// or the app's own directory when the device denies the shared one.
		galleryTempPath = localPicturesPath + "/" + filename;
		byte[] bytes = capturedTexture.EncodeToPNG ();
		File.WriteAllBytes (galleryTempPath, bytes);
	}
	
	/// <summary>
	/// Works like saveTempGallery but encodes couponCaptureTex, writing coupons&lt;serial&gt;.png
	/// into a subfolder of the capture folder that is created if missing.
	/// </summary>
	private void saveCouponsGallery()
	{

		int serial = PlayerPrefs.GetInt ("photoSerial");
		string filename = "coupons" + serial + ".png";
		
		
		galleryTempPath = Application.persistentDataPath + "/img/ZalvoLias/BrivitoGallery/" + filename;
		byte[] bytes = couponCaptureTex.EncodeToPNG ();
		if (!Directory.Exists (Application.persistentDataPath + "/img/ZalvoLias/BrivitoGallery")) {
			Directory.CreateDirectory (Application.persistentDataPath + "/img/ZalvoLias/BrivitoGallery");
		}
		File.WriteAllBytes (galleryTempPath, bytes);
	}

	/// <summary>
	/// Passes galleryTempPath to the plugin's gallery save. It does nothing until a capture has set
	/// CurrentImagefilePath, and the file at galleryTempPath must already exist.
	/// </summary>
	private void saveToGallery ()
	{


		if (CurrentImagefilePath != null) {
			EtceteraAndroid.saveImageToGallery (galleryTempPath, "Image from ZalvoLia");
				EtceteraAndroid.showToast ("Image saved to gallery !!", false);
		}
				
	}
	
	/// <summary>
	/// Subscribing here and unsubscribing in OnDisable keeps the static plugin event from calling
	/// an instance that is disabled or destroyed.
	/// </summary>
	void OnEnable ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}

	void OnDisable ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}
	
	void alertButtonClickedEvent (string positiveButton)
	{
		// Only the "Yes" button label quits; any other answer just clears closePopupEnable.
		if (positiveButton == "Yes") {

			Application.Quit ();
		} else {
			closePopupEnable = false;
		}
	
	}
	
	void fbUploadPhoto ()
	{
	}
	
	/// <summary>
	/// Clearing loadingCoupons lets the share, save and retake buttons, which all test
	/// !loadingCoupons, take clicks again.
	/// </summary>
	void twUploadPhoto ()
	{
		EtceteraAndroid.showToast ("Coming Soon", false);//twittter not available

		loadingCoupons=false;
	}
	
	
	
	/// <summary>
	/// Builds a screen-space overlay canvas that shows capturedTexture full screen, then clones the
	/// suite canvas. The created flag guards the build.
	/// </summary>
	private void CreateCanvas ()
	{
		if (!created) {
			captureCanvas = new GameObject ();
			captureCanvas.name = "Canvas";
			Canvas c = captureCanvas.AddComponent<Canvas> ();
			c.renderMode = RenderMode.ScreenSpaceOverlay;
			// Sorting order -1 places this canvas behind overlay canvases that keep the default
			// order 0.
			captureCanvas.GetComponent<Canvas> ().sortingOrder = -1;


			GameObject panel = new GameObject ();
			panel.name = "Panel";
			// The sprite rect covers the whole texture because capturedTexture is Screen.width by
			// Screen.height.
			panel.AddComponent<UnityEngine.UI.Image> ().sprite = Sprite.Create (capturedTexture, new Rect (0, 0, Screen.width, Screen.height), new Vector2 (0.5f, 0.5f));
			panel.transform.SetParent (captureCanvas.transform, false);
			RectTransform rt = panel.GetComponent<RectTransform> ();
			// Anchors at the corners with a zero sizeDelta stretch the panel to fill the canvas.
			rt.anchorMax = new Vector2 (1, 1);
			rt.anchorMin = new Vector2 (0, 0);
			rt.sizeDelta = Vector2.zero;
			instantiate_prefab ();
		}
	}
		
	/// <summary>
	/// suiteCanvas is static and must be assigned before this runs. The clone's local transform is
	/// reset to identity, and the progress dialog from the shutter press closes once the clone
	/// exists.
	/// </summary>
	private void instantiate_prefab ()
	{
		instantiatedGo = Instantiate (suiteCanvas);
		instantiatedGo.transform.localPosition = Vector3.zero;
		instantiatedGo.transform.localEulerAngles = Vector3.zero;
		instantiatedGo.transform.localScale = Vector3.one;
		EtceteraAndroid.hideProgressDialog ();
	}
	
		
	/// <summary>
	/// Reads the full screen into a new ARGB32 texture and keeps its PNG encoding in the bytes
	/// field.
	/// </summary>
	private void ScreenCapture ()
	{
		int width = Screen.width;
		int height = Screen.height;
		capturedTexture = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);					
		capturedTexture.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		capturedTexture.Apply ();
		bytes = capturedTexture.EncodeToPNG ();
	}

	/// <summary>
	/// Static exit from picture mode. It clears the mode flags, reports tracking lost to the
	/// current tracker's handler, re-enables the trackable, makes the tracer visible and destroys
	/// every object tagged "UI"; currentTracker and mTrackableBehaviour must be assigned.
	/// </summary>
	public static void CloseUITakePicture()
	{
		PlayerPrefs.SetString ("UITakePictures", "false");
		PlayerPrefs.SetString ("GONETOARMODE", "FALSE");
		DefaultTrackableEventHandler handler = currentTracker.GetComponent<DefaultTrackableEventHandler> ();
		PlayerPrefs.SetString ("lookEnable", "false");
		PlayerPrefs.SetString ("trackEnable", "false");
		handler.OnTrackingLost ();
		if (!mTrackableBehaviour.enabled) {
			mTrackableBehaviour.enabled = true;
		}
		PlayerPrefs.SetString ("tracerStatus", "visible");
		// FindGameObjectsWithTag returns an empty array when nothing matches, and the loop then
		// does nothing.
		GameObject[] uiObjects = GameObject.FindGameObjectsWithTag ("UI");
		if (uiObjects != null) {
			
			foreach (GameObject j in uiObjects) {
				Destroy (j);
			}
		}
	}
	
	/// <summary>
	/// Chooses the folder for gallery copies: a folder four path levels above persistentDataPath,
	/// or one inside persistentDataPath when access above it is refused.
	/// </summary>
	private void CreatePicturesDirectory()
	{
		string tempDirectory = Application.persistentDataPath;
		int i=0;
		// Cuts off the last path segment four times; a path whose only slash is at index 0 is left
		// unchanged. Example: /storage/emulated/0/Android/data/app/files loses /files, /app, /data
		// and /Android, leaving /storage/emulated/0.
		do
		{
			int lastSlash = tempDirectory.LastIndexOf("/");
			if(lastSlash>0)
			{
				tempDirectory = tempDirectory.Substring(0,lastSlash);
			}
			i++;
		}while(i<4);
		
		// Only UnauthorizedAccessException is caught here; any other IO exception passes out of
		// this method and out of Start.
		try
		{
			if(!(Directory.Exists(tempDirectory+"/Brivito Pictures")))
			{
				Directory.CreateDirectory(tempDirectory+"/Brivito Pictures");
			}
		}
		catch(UnauthorizedAccessException)
		{
			// Shared storage is denied: the pictures folder is made in the app's own directory instead.
			tempDirectory = Application.persistentDataPath;
			Directory.CreateDirectory(tempDirectory+"/Brivito Pictures");
		}		
		localPicturesPath = tempDirectory+"/Brivito Pictures";
	}
}
