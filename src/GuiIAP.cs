/*
 * Shows a scrollable list of purchasable products inside a window and credits the player when a
 * purchase completes. OpenIAP must run before anything is drawn: it enables the component, loads
 * translated descriptions and works out every row measurement from the window rect and the screen
 * size, which OnGUI and Update then read each frame. OnGUI draws one row per product held by the
 * shared system script and turns a tap into a buy request, or shows a reconnect button when that
 * list is empty. The purchase callback and the like reward update the stored coins and flags, then
 * refresh the controller of whichever scene is loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuiIAP : MonoBehaviour {
    
    /// <summary>
    /// Set by OpenIAP. When true, OnGUI dims the screen behind the window and adds a back button
    /// that disables this component.
    /// </summary>
    private bool inGame;

    public GUISkin space;
    public Texture moneyIcon;
    public Color alphaIAP;
    public Texture black;
    /// <summary>
    /// Indexed by row position in OnGUI, so it needs at least as many entries as the shared product
    /// list has items.
    /// </summary>
    public Texture[] iapp_icon;
    string[] iapp_name = { "No ADS", "DOUBLER PKG", "BASE PKG","MEDIUM PKG","LARGE PKG","XL PKG","XXL PKG" };
    /// <summary>
    /// Refilled from translation keys on every OpenIAP call.
    /// </summary>
    string[] iapp_descr = new string[7];
    string[] iapp_price = { "1.79€", "1.79€", "0.89€", "1.79€", "2.69€", "4.49€", "8.99€" };

    public Texture likeUs;
    /// <summary>
    /// Loaded from stored preferences in OpenIAP and set true by the like reward.
    /// </summary>
    public bool likedUs;

    //runtime
    float percWidth;
    /// <summary>
    /// percWidth and percHeight are one percent of the screen width and height, captured once in
    /// Awake.
    /// </summary>
    float percHeight;

    //scrool
    int lungScroll;
    /// <summary>
    /// Vertical offset of the product list: Update changes it from touch drags, and BeginScrollView
    /// reads it and returns it each frame. lungScroll above is the content height written at the
    /// end of each OnGUI pass, so each frame's scroll view uses the previous frame's height, which
    /// is zero on the first frame.
    /// </summary>
    Vector3 scrollPosition;

    private Rect windowPos;
    SystemaScript sysScript;

    /// <summary>
    /// Serializable holder for one product's id, title, description, price and consumable flag.
    /// OnGUI iterates the system script's own product type instead.
    /// </summary>
    [System.Serializable]
    public class InAppProds                      // The Class
    {                         
        public string id;
        public string title;
        public string description;
        public string price;
        public bool consumable;

    }

    List<InAppProds> inAppProds;

    //gui
    float innerW, innerH, innerX, innerY, rowH, rowBorderY, buttonW, buttonBorderX, minBorder, iconDim, dimW, borderX, closeW, closeH;
    Rect boxButtonRect;
    void Awake()
    {
        sysScript = GameObject.Find("zSystem").GetComponent<SystemaScript>();
        percWidth = Screen.width * 0.01f;
        percHeight = Screen.height * 0.01f;
       
    }

    /// <summary>
    /// Enables the component so that OnGUI and Update start running, then stores the window and
    /// derives the layout from it. A window that is 400 wide gives an inner width of 364, a button
    /// width of about 328 and a border of about 4.9.
    /// </summary>
    public void OpenIAP(Rect window, bool playing = false)
    {
        enabled = true;
        
        iapp_descr[0] = sysScript.langScript.Translate("noAds");
        iapp_descr[1] = sysScript.langScript.Translate("doublecoins");
        iapp_descr[2] = sysScript.langScript.Translate("120coins");
        iapp_descr[3] = sysScript.langScript.Translate("300coins");
        iapp_descr[4] = sysScript.langScript.Translate("600coins");
        iapp_descr[5] = sysScript.langScript.Translate("1500coins");
        iapp_descr[6] = sysScript.langScript.Translate("10000coins");

        windowPos = window;
        inGame = playing;
        // The scroll area is inset by 18 on each side and by 26 at the top and bottom, centred
        // through innerX and innerY.
        innerW = windowPos.width - 36f;
        innerH = windowPos.height - 52f;
        innerX = (windowPos.width - innerW) * 0.5f;
        innerY = (windowPos.height - innerH) * 0.5f;

        // Each row is 12% of the screen height. On an 800-pixel-high screen that is 96, which
        // gives a 48-pixel icon.
        rowH = 12f * percHeight;
        rowBorderY = 0f * percHeight;

        buttonW = innerW * 0.9f;
        buttonBorderX = (innerW - buttonW) * 0.5f;


        minBorder = buttonW * 0.015f;
        iconDim = rowH * 0.5f;
        // The icon sits one border in from the left. The text starts two borders past the icon,
        // and dimW leaves one border on the right, so borderX + dimW equals buttonW - minBorder.
        dimW = buttonW - (4f * minBorder) - iconDim;
        borderX = iconDim + (3f * minBorder);
        boxButtonRect = new Rect(buttonBorderX, 0f, buttonW, rowH);

        closeW = 30f * percWidth;
        // The back button is 30% of the screen width. Its height is a quarter of the vertical
        // margin outside the window, and OnGUI places it 1.5 heights above the screen bottom.
        closeH = (Screen.height - windowPos.height) * 0.5f * 0.5f;
        
        likedUs = sysScript.ppScript.GetBool("likedus", false);
    }


    /// <summary>
    /// Only the first touch scrolls, and only while it moves. Its vertical delta is added directly
    /// to the scroll offset.
    /// </summary>
    void Update()
    {
        // We get the touches as long as we have touches.
        if (Input.touchCount > 0)
        {
            Touch t1 = Input.touches[0];
            if (t1.phase == TouchPhase.Moved)
            {
                scrollPosition.y += t1.deltaPosition.y;
            }
        }
    }

    void OnGUI()
    {
        int i = 0;

        sysScript.sysGui.GuiEnabling();
        GUI.depth = 1;//-1 dietro tutto
        GUI.skin = space;

        GUIStyle gs=GUI.skin.customStyles[40];

        // Title and price text use 30% of the row height, and the description uses 25%. With rowH
        // at 96 that is 28 and 24 after flooring.
        int fontSize = Mathf.FloorToInt((rowH * 0.3f));
        GUI.skin.customStyles[33].fontSize = fontSize;
        gs.fontSize = fontSize;
        GUI.skin.customStyles[35].fontSize = Mathf.FloorToInt((rowH * 0.25f));//descr

        if (inGame)
        {
            Color oldColor = GUI.color;
            GUI.color = alphaIAP;
            // Draws a square as tall as the screen, centred horizontally and tinted by alphaIAP.
            GUI.DrawTexture(new Rect((Screen.width - Screen.height) * 0.5f, 0f, Screen.height, Screen.height), black);
            GUI.color = oldColor;
        }

        GUI.BeginGroup(windowPos, string.Empty, GUI.skin.window);//padre              windowPos
        scrollPosition = GUI.BeginScrollView(new Rect(innerX, innerY, innerW, innerH), scrollPosition, new Rect(0f, 0f, 0f, lungScroll), GUIStyle.none, GUIStyle.none);//scrollbar verticale

        if (sysScript.inappProds.Count > 0)
        {
            foreach (SystemaScript.InAppProds iapp in sysScript.inappProds)
            {
                // Row i starts at i * (rowH + rowBorderY). Each row is its own group, so the rects
                // below are measured from the row's corner.
                GUI.BeginGroup(new Rect(buttonBorderX, i * (rowH + rowBorderY), buttonW, rowH), string.Empty);
                // The full-row button is drawn first and the labels on top of it, so a tap
                // anywhere in the row buys the product with that row's id.
                if (GUI.Button(new Rect(0f, 0f, buttonW, rowH), string.Empty))
                {
                    MasterAudio.FireCustomEvent("ClickMenu");
                    sysScript.InAppBuyProduct(iapp.id, gameObject);
                }
                GUI.DrawTexture(new Rect(minBorder, (rowH - iconDim) * 0.5f, iconDim, iconDim), iapp_icon[i]);
                // The title takes the top 60% of the row, a one-pixel label marks the split, and
                // the description fills the lower 40%. The price shares the title's rect but uses
                // its own style.
                GUI.Label(new Rect(borderX, 0f, dimW, rowH * 0.6f), iapp.title, GUI.skin.customStyles[33]);
                GUI.Label(new Rect(borderX, rowH * 0.6f, dimW, 1), string.Empty, GUI.skin.customStyles[34]);
                GUI.Label(new Rect(borderX, rowH * 0.6f, dimW, rowH * 0.4f), iapp.description, GUI.skin.customStyles[35]);
                GUI.Label(new Rect(borderX, 0f, dimW, rowH * 0.6f), iapp.price, GUI.skin.customStyles[40]);
                GUI.EndGroup();
                i++;
            }
        }
        else
        {
            // The reconnect button is 80% of the button width and 70% of the row height, centred
            // in the first row slot.
            float w = buttonW * 0.8f, h = rowH * 0.7f;
            float bX = (buttonW - w) * 0.5f;
            float bY = (rowH - h) * 0.5f;
            if (GUI.Button(new Rect(buttonBorderX + bX, (i * (rowH + rowBorderY)) + bY, w, h), sysScript.langScript.Translate("reconnect")))
            {
                sysScript.inapp.StartIAP(sysScript.gameObject);
            }
            i++;
        }

        //scrollbar verticale
        lungScroll = Mathf.CeilToInt((i * rowH) - rowBorderY);
        // lungScroll was just set to the row count times rowH minus rowBorderY. Seven rows of 96
        // give 672, and the scroll view reads that value on the next frame.
        GUI.EndScrollView();//scrollbar verticale fine
        GUI.EndGroup();//padre

        //Chiudi()
        if (inGame && GUI.Button(new Rect((Screen.width - closeW) * 0.5f, Screen.height - (closeH*1.5f), closeW, closeH), sysScript.langScript.Translate("back")))
        {
            // Disabling the component stops OnGUI, which hides the window until OpenIAP is called
            // again.
            enabled = false;
        }


    }

    /// <summary>
    /// Only a successful result changes anything. Flag products leave the coin total as it was
    /// read, yet it is still written back along with every other id, including ids that match no
    /// case.
    /// </summary>
    void InAppProductsBoughtCallBack(UM_PurchaseResult result)
    {
        if (result.isSuccess)
        {
            int money = sysScript.ppScript.GetInt("money");
            switch (result.product.id)
            {
                case "NoAds":
                    sysScript.ppScript.SetBool("noads", true, true);
                    break;

                case "Doubler":
                    sysScript.ppScript.SetBool("doubleWinning", true, true);
                    break;

                case "BasePkg":
                    money += 120;
                    break;

                case "MediumPkg":
                    money += 300;
                    break;

                case "LargePkg":
                    money += 750;
                    break;

                case "XLPkg":
                    money += 1900;
                    break;

                case "XXLPkg":
                    money += 5000;
                    break;


            }
            sysScript.ppScript.SetInt("money", money, true);
            // isLoading stays true while the stored preferences upload.
            StartCoroutine(UploadPPAfterBuy());
            
            // Tells the menu or game controller of the current scene to read the new values again.
            if(Application.loadedLevelName=="Start"){
                GameObject.Find("Main Camera").GetComponent<GuiControllerMenu>().AggiornaStat();
            }
            else if(Application.loadedLevelName=="Game"){
                GameObject.Find("zGameController").GetComponent<GameControllerLogicaPartita>().AcquisisciValori();
            }
        }
    }

    IEnumerator UploadPPAfterBuy()
    {
        sysScript.nkagn.isLoading = true;
        yield return StartCoroutine(sysScript.loginScript.UploadPlayerPrefs());
        sysScript.nkagn.isLoading = false;
    }
    //facebookLikedUS
    public void FacebookLikedUsSuccess(bool ok)
    {
        // Clears the loading state even when ok is false. Only a successful result adds 100 coins,
        // stores the liked flag and refreshes the scene controller.
        sysScript.nkagn.isLoading = false;
        if (ok)
        {
            int money = sysScript.ppScript.GetInt("money");
            money += 100;
            sysScript.ppScript.SetInt("money", money);
            sysScript.ppScript.SetBool("likedus", true, true);
            likedUs = true;

            if (Application.loadedLevelName == "Start")
            {
                GameObject.Find("Main Camera").GetComponent<GuiControllerMenu>().AggiornaStat();
            }
            else if (Application.loadedLevelName == "Game")
            {
                GameObject.Find("zGameController").GetComponent<GameControllerLogicaPartita>().AcquisisciValori();
            }


        }
    }

}
