#define QUALATRA

using UnityEngine;

public class QualatraHouseAd : MonoBehaviour
{
	public enum placementList
	{
		LeftTop,
		MiddleTop,
		RightTop,
		LeftMiddle,
		Middle,
		RightMiddle,
		LeftBottom,
		MiddleBottom,
		RightBottom
	}
 [SerializeField]
 public
	placementList
		placement = placementList.MiddleBottom;
	
	[Space(20)]
	public Texture2D[] bannerAndroid;
	public string[] bannerAndroidLink;
	public Texture2D[] bannerIOS;
	public string[] bannerIOSLink;
	public Texture2D[] bannerWindowsPhone;
	public string[] bannerWindowsPhoneLink;
	private Texture2D[] houseAdBanner;
	private string[] houseAdBannerLink;
	
	private Texture2D singleHouseAdBanner;
	private string singleHouseAdBannerLink;
	public GUIStyle myGuiStyle;
	
	[Space(20)]
	public float bannerWidth = 320;
	public float bannerHeight = 50;
	private int marginOverall = 0;
	private int marginLeft = 0;
	private int marginRight = 0;
	private int marginTop = 0;
	private int marginBottom = 0;
	
	private float myProportion;
	private float adX = 0;
	private float adY = 0;
	private float adBackgroundX = 0;
	private float placingx;
	private float placingy;
	private float sWidth = 0;
	private float sHeight = 0;
	private Rect rectBanner;
	private bool showHouseAdBanner = false;
	
	public bool SimulatePhoneInEditor = true;
				
	private float imageHeight = 0;
	private float imageWidth = 0;	
	
	[Space(20)]
	public bool debug = false;
	public bool printDebugLog = false;
	public bool printDebugStreamer = false;
	public bool testBannerOnStart;				
	
	void Awake()
	{
		houseAdBanner=bannerAndroid;
		houseAdBannerLink=bannerAndroidLink;
	}
	public void createBanner()
	{
		if (debug) {debugger("Create House Ad Banner");}
		CreateHouseAdBanner();
	}
	
	public void RemoveAd()
	{
		showHouseAdBanner=false;
	}
	public void ShowAd()
	{
		createBanner();
	}
	public void RefreshAd()
	{
		createBanner();
	}
	public string CheckAd()
	{
		if(showHouseAdBanner){
		return "adOK";
	} else {
		return "adNotOK";
	}
	}
	public void SetPosition(string position)
	{
    if (position=="top"){
        placement=placementList.MiddleTop;
    }
    if (position=="bottom"){
        placement=placementList.MiddleBottom;
    }
	}
	void Start () {
			if (testBannerOnStart) {
			debugger ("Force Create Banner on Start.");
			CreateHouseAdBanner ();
			}
			imageHeight = houseAdBanner [0].height;
			imageWidth = houseAdBanner [0].width;						
	}
		
	void CreateHouseAdBanner()
	{
		if (debug) {debugger("CreateHouseAdBanner()---houseAdBanner[0].height="+houseAdBanner[0].height+" / houseAdBanner[0].width="+houseAdBanner[0].width);}
            
		int randomIndex=Random.Range(0, houseAdBanner.Length);
		singleHouseAdBanner	=houseAdBanner[randomIndex];
		singleHouseAdBannerLink	=houseAdBannerLink[randomIndex];
			placeBanner();
    	showHouseAdBanner=true;	
	}

	void placeBanner()
	{		
			sWidth = Screen.width;
    		sHeight = Screen.height;
			placingx = sWidth/2;
			placingy = sHeight/2;
            float calibratorHeight=(Screen.height/imageHeight);
            float calibratorWidth =(Screen.width/imageWidth);
			if (Screen.height<Screen.width)
			{
            	 calibratorHeight=(Screen.height/imageWidth);
            	calibratorWidth =(Screen.width/imageHeight);
			}
            if (calibratorHeight<calibratorWidth)
            {
                myProportion=calibratorHeight;
            } else {
                myProportion=calibratorWidth;
            }

			sWidth = Screen.width;
    		sHeight = Screen.height;
			placingx = sWidth/2;
			placingy = sHeight/2;
		
			float dpi = Screen.dpi;
			if (dpi == 0) {dpi = 300;}
			float diagonalScreenSize = Mathf.Sqrt((Mathf.Pow((sWidth*25.4f/dpi),2))+(Mathf.Pow((sHeight*25.4f/dpi),2)));
			float usedProportion = myProportion;
			if (diagonalScreenSize>200)
			{
				usedProportion=myProportion/1.5f;
			}
			if (diagonalScreenSize>250)
			{
				usedProportion=myProportion/1.7f;
			}
			if (diagonalScreenSize>300)
			{
				usedProportion=myProportion/1.8f;
			}
			if (diagonalScreenSize>400)
			{
				usedProportion=myProportion/1.9f;
			}
			if (diagonalScreenSize>500)
			{
				usedProportion=myProportion/2f;
			}
			if (diagonalScreenSize>600)
			{
				usedProportion=myProportion/2.1f;
			}
			if (diagonalScreenSize>800)
			{
				usedProportion=myProportion/2.3f;
			}
			
			if (SimulatePhoneInEditor){
			if ((Application.platform == RuntimePlatform.WindowsEditor) || (Application.platform == RuntimePlatform.OSXEditor)) {
				usedProportion = myProportion;
			}}

			myProportion = usedProportion;
	
			switch (placement) {
				case placementList.LeftTop:
						adX = (marginOverall+marginLeft)*myProportion;
						adY = (marginOverall+marginTop)*myProportion;
					break;
				case placementList.MiddleTop:
						adX = (placingx-bannerWidth/2*myProportion);
						adY = (marginOverall+marginTop)*myProportion;
					break;
				case placementList.RightTop:
						adX = sWidth-(bannerWidth+marginOverall+marginRight)*myProportion;
						adY = (marginOverall+marginTop)*myProportion;
					break;
				case placementList.LeftMiddle:
						adX = (marginOverall+marginLeft)*myProportion;
						adY = (placingy-bannerHeight/2*myProportion);
					break;
				case placementList.Middle:
						adX = placingx-bannerWidth/2*myProportion;
						adY = placingy-bannerHeight/2*myProportion;
					break;				
				case placementList.RightMiddle:
						adX = sWidth-(bannerWidth+marginOverall+marginRight)*myProportion;
						adY = placingy-bannerHeight/2*myProportion;
					break;
				case placementList.LeftBottom:
						adX = (marginOverall+marginLeft)*myProportion;
						adY = sHeight-(bannerHeight+marginOverall+marginBottom)*myProportion;
					break;	
				case placementList.MiddleBottom:
						adX = placingx-bannerWidth/2*myProportion;
						adY = sHeight-(bannerHeight+marginOverall+marginBottom)*myProportion;
					break;				
				case placementList.RightBottom:
						adX = sWidth-(bannerWidth+marginOverall+marginRight)*myProportion;
						adY = sHeight-(bannerHeight+marginOverall+marginBottom)*myProportion;
					break;			
			}
			rectBanner= new Rect(adX,adY,(bannerWidth*myProportion),(bannerHeight*myProportion));		
	}
		

	
	void OnGUI()
	{
		if (showHouseAdBanner) {

			if (sWidth!=Screen.width || sHeight!=Screen.height)
			{
				CreateHouseAdBanner();
			}
			GUI.depth= -90000000;
			placeBanner();
			GUIStyle infoAdStyle = new GUIStyle();
			infoAdStyle.fontSize=Mathf.Min(Mathf.FloorToInt(Screen.width*25/1000),Mathf.FloorToInt(Screen.height*25/1000));
			infoAdStyle.normal.textColor= new Color(0.9f,0.9f,0.9f,1);
			GUI.color = new Color(1,1,1,0.5f);
            if (placement==placementList.MiddleBottom){
			GUI.Label(new Rect(0,Screen.height-infoAdStyle.fontSize-1,200,20),"kha",infoAdStyle);
            }
            if (placement==placementList.MiddleTop){
			GUI.Label(new Rect(0,0,200,20),"kha",infoAdStyle);
            }
			
			Matrix4x4 storedMatrix = GUI.matrix;
			
			myGuiStyle.normal.background = singleHouseAdBanner;
			
			GUI.color = new Color(0,0,0,1);
			
			if (GUI.Button(new Rect(adBackgroundX,rectBanner.y-2,Screen.width,(rectBanner.height+4)), string.Empty))
				{goToStore();}
			
			GUI.color = new Color(1,1,1,1);
			if (GUI.Button(rectBanner,string.Empty,myGuiStyle))
				{goToStore();}
			GUI.matrix = storedMatrix;
		}
	}
	
	void goToStore()
	{
		#if QUALATRA
		Application.OpenURL("https://play.google.com/store/apps/details?id="+singleHouseAdBannerLink);
		#endif
	}	
	
	void debugger(string value)
	{
			if (printDebugLog) {Debug.Log("Qualatra House Ad - "+value);}
			if (printDebugStreamer) {DebugStreamer.messages.Add("Qualatra House Ad - "+value);}		
	}
}
