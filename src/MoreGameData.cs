/*
 * Downloads an XML catalog of games from URL and stores each game's fields in parallel arrays
 * under the same index. It then downloads each icon and screenshot into Texture2D arrays. One
 * Instance persists across scenes. Other components poll IsReady, call SetGameIndex to pick a
 * random game whose name shares few same-position characters with this app's product name, and
 * read LoadingData for that game. Texture slots stay null until their own download finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Belderix;
public class MoreGameData : MonoBehaviour
{
    string StoreLinklocal = "";
    public string URL = "";
    public string[] GameIcon;
    public string[] GameScreenshot;
    public string[] PlayStoreLink;
    public string[] GameName;
    public string[] RattingNum;
    private string[] GameScreenshotSelected;
    private string[] PlayStoreLinkSelected;

    private Texture2D[] MoreGameImages;

    private Button[] MoreGamesPanel;

    XmlDocument xmlDocLocal;
    XmlNodeList Game;

    private Button[] MoreGamesPanel2;

    public Texture2D[] Icons;
    public Texture2D[] ScreenShots_Saved;
    string AccountTitle;
    public static MoreGameData Instance;
    public int ElementLength;
    bool isLoaded;

    int count = 0;
    private int gameIndex;
    private int gameRandomCount;

    void Awake()
    {
        // Only the first instance registers and survives scene loads; a later one leaves Instance
        // unchanged.
        if (!Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        
    }
    IEnumerator Start()
    {
        WWW www = new WWW(URL);
        yield return www;
        Debug.Log(www.text);
        xmlDocLocal = new XmlDocument();
        // With no resolver, the parser does not fetch external DTDs or entities referenced by the
        // downloaded XML.
        xmlDocLocal.XmlResolver = null;
        xmlDocLocal.LoadXml(www.text);
        Game = xmlDocLocal.SelectNodes("MoreGames/Android/Game");
        // The catalog must contain MoreGames/Android/AccountName, and each Game node needs
        // GameScreenshot, GameIcon, PlayStoreLink, GameRatting and GameName children. A missing
        // node makes SelectSingleNode return null, and InnerText then throws.
        AccountTitle = xmlDocLocal.SelectSingleNode("MoreGames/Android/AccountName").InnerText.ToString();
        GameIcon = new string[Game.Count];
        GameScreenshot = new string[Game.Count];
        PlayStoreLink = new string[Game.Count];
        RattingNum = new string[Game.Count];
        GameName = new string[Game.Count];
        MoreGameImages = new Texture2D[Game.Count];
        ElementLength = Game.Count;
        Icons=new Texture2D[Game.Count];
        ScreenShots_Saved = new Texture2D[Game.Count];
        foreach (XmlNode GameItem in Game)
        {
            Debug.Log("Count = " + count);
            GameScreenshot[count] = GameItem.SelectSingleNode("GameScreenshot").InnerText;
            GameIcon[count] = GameItem.SelectSingleNode("GameIcon").InnerText;
            PlayStoreLink[count] = GameItem.SelectSingleNode("PlayStoreLink").InnerText;
            RattingNum[count] = GameItem.SelectSingleNode("GameRatting").InnerText;
            GameName[count] = GameItem.SelectSingleNode("GameName").InnerText;
            // count advances in document order, so index i in every array refers to the i-th Game
            // node.
            count++;
        }
        GameScreenshotSelected = new string[Game.Count];
        PlayStoreLinkSelected = new string[Game.Count];
        ProcessGames();
        
        yield return new WaitForSeconds(20);
           

    }
    void Update()
    {
    
    }
    public void ProcessGames()
    {
        for (int i = 0; i < GameIcon.Length; i++)
        {
            Debug.Log("process games");
            // All downloads run concurrently and finish in any order, and each result lands in its
            // own slot.
            StartCoroutine(GetGameIcons(GameIcon[i], i));
            StartCoroutine(GetGameScreenShot(GameScreenshot[i], i));
        }
      
    }
    IEnumerator GetGamesLinks(int index, int panel)
    {
        string url = GameScreenshotSelected[index];
        Texture2D tex = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(tex);
        www.Dispose();
        MoreGameImages[index] = tex;
        if (index < MoreGamesPanel.Length)
        {
            MoreGamesPanel[index].GetComponent<Image>().overrideSprite = Sprite.Create(MoreGameImages[index], new Rect(0, 0, MoreGameImages[index].width, MoreGameImages[index].height), new Vector2(0, 0), 100);
            MoreGamesPanel2[index].GetComponent<Image>().overrideSprite = Sprite.Create(MoreGameImages[index], new Rect(0, 0, MoreGameImages[index].width, MoreGameImages[index].height), new Vector2(0,0), 100);
            MoreGamesPanel[index].onClick.AddListener(() => { OpenUrl(PlayStoreLinkSelected[index]); });
        }
    }
    IEnumerator GetGameIcons(string iconUrl,int index)
    {
        Texture2D tex = new Texture2D(1, 1);
        WWW www = new WWW(iconUrl);
        yield return www;
        // LoadImageIntoTexture resizes the 1×1 placeholder to the downloaded image's dimensions.
        www.LoadImageIntoTexture(tex);
        www.Dispose();
        Icons[index] = tex;
      
    }
    IEnumerator GetGameScreenShot(string screenshotUrl, int index)
    {

        Texture2D tex = new Texture2D(1, 1);
        WWW www = new WWW(screenshotUrl);
        yield return www;
        www.LoadImageIntoTexture(tex);
        www.Dispose();
        ScreenShots_Saved[index] = tex;

    }
    public void SetMoreGamePanel(int index)
    {
        Debug.Log("Index =" + index);
    }

    public void SetGameIndex()
    {
      
        gameRandomCount = 0;
        gameIndex = 0;
        // Each evaluation of gameMatchLength draws a fresh random index. The loop keeps redrawing
        // while the pick scores above 10. After 30 redraws, the next draw is kept whatever it
        // scores, so there are at most 31 draws. Example: product and game both named "Sky Runner
        // Deluxe" score 17 and force a redraw.
        while (gameMatchLength > 10 && gameRandomCount < 30)
        {
            gameRandomCount++;
        }
    }

    int gameMatchLength
    {
        get
        {
            // Reading this property moves gameIndex. Characters are compared only at equal
            // positions, up to the shorter name, so "Snake" against "Snail" scores 3.
            gameIndex = UnityEngine.Random.Range(0, ElementLength);
            int matchCount = 0;
            if (this.GameName[this.gameIndex] != null)
            {
                char[] productNameChars = Application.productName.ToCharArray();
                char[] gameNameChars = this.GameName[this.gameIndex].ToCharArray();
                for (int i = 0; i < productNameChars.Length; i++)
                {
                    if (i < gameNameChars.Length && gameNameChars[i] == productNameChars[i])
                    {
                        matchCount++;
                    }
                }
            }
            MonoBehaviour.print("math Count :" + matchCount);
            return matchCount;
        }
    }
    public Belderix.MoreGames_Loading.Data LoadingData {
        get {
            Belderix.MoreGames_Loading.Data result = new Belderix.MoreGames_Loading.Data();
            result.account = AccountTitle;
            result.title = GameName[gameIndex];
            // These lines dereference the textures at gameIndex, so callers wait for IsReady
            // before reading LoadingData.
            result.icon = Sprite.Create(Icons[gameIndex], new Rect(0, 0, Icons[gameIndex].width, Icons[gameIndex].height), new Vector2(0, 0), 100);
            result.splash = Sprite.Create(ScreenShots_Saved[gameIndex], new Rect(0, 0, ScreenShots_Saved[gameIndex].width, ScreenShots_Saved[gameIndex].height), new Vector2(0, 0), 100);
            result.downnloadLink = PlayStoreLink[gameIndex];
            // The rating is parsed with the invariant culture, so a decimal point is expected.
            // "4.5" becomes 4.5 × 2 / 10 = 0.9, which is used as the star image's fill amount.
            result.rateValue = (float.Parse(RattingNum[gameIndex], CultureInfo.InvariantCulture) * 2) / 10;
            return result;
        }
    }

    /// <summary>
    /// Checks the icon and the screenshot that LoadingData reads. gameIndex is 0 until
    /// SetGameIndex runs.
    /// </summary>
    public bool IsReady { get {
            return Icons != null && Icons.Length > gameIndex && Icons[gameIndex] != null && ScreenShots_Saved[gameIndex] != null;
        } }

    public void OpenUrl(string URL)
    {
        Application.OpenURL(URL);
    }
}
