/*
 * Downloads an XML list of games from URL and keeps each game's icon, screenshot and store link.
 * It then downloads every screenshot and puts it on the panel buttons, with a click that opens the
 * store link. Start fills the source arrays, RandomTitle copies them into the selected arrays, and
 * ProcessGames starts one download per selected entry. Getdata and Getdatalinks then read the
 * results by index.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class ReadData : MonoBehaviour
{
    string StoreLinklocal;
    public string[] GameIcon;
    public string[] GameScreenshot;
    public string[] PlayStoreLink;

    private string[] GameScreenshotSelected;
    private string[] PlayStoreLinkSelected;

    private Texture2D[] MoreGameImages;

    public Button[] MoreGamesPanel;

    public GameObject[] LeftPanel;
    public GameObject[] PanelRect;
    public List<Image> images;

    public string URL;
    private XmlDocument xmlDocLocal;
    private XmlNodeList Game;

    public Button[] MoreGamesPanel2;
    private int count;

    public Texture2D tex;
    private int selectedIndex;
    private int counter2;
    int gameIndex;

    private IEnumerator Start()
    {
        WWW www = new WWW(URL);
        yield return www;
        Debug.Log(www.text);
        xmlDocLocal = new XmlDocument();
        // With no resolver, external entities and DTDs named in the downloaded text are not
        // fetched.
        xmlDocLocal.XmlResolver = null;
        xmlDocLocal.LoadXml(www.text);
        Game = xmlDocLocal.SelectNodes("MoreGames/Android/Game");
        GameIcon = new string[Game.Count];
        GameScreenshot = new string[Game.Count];
        PlayStoreLink = new string[Game.Count];
        MoreGameImages = new Texture2D[Game.Count];
        // Each Game node must have GameScreenshot, GameIcon and PlayStoreLink children, since
        // SelectSingleNode returns null for a missing one.
        foreach (XmlNode node in Game)
        {
            GameScreenshot[count] = node.SelectSingleNode("GameScreenshot").InnerText;
            GameIcon[count] = node.SelectSingleNode("GameIcon").InnerText;
            PlayStoreLink[count] = node.SelectSingleNode("PlayStoreLink").InnerText;
            count++;
        }
        GameScreenshotSelected = new string[Game.Count];
        PlayStoreLinkSelected = new string[Game.Count];
        RandomTitle();
        ProcessGames();
    }

    // Getting Data
    public void ProcessGames()
    {
        // The catch covers only errors raised while the downloads are being started, not failures
        // inside a running download.
        try
        {
            for (int i = 0; i < GameScreenshotSelected.Length; i++)
            {
                Debug.Log("process games");
                StartCoroutine(GetGamesLinks(i, 0));
            }
        }
        catch (Exception)
        {
        }
    }

    private IEnumerator GetGamesLinks(int index, int panel)
    {
        string url = GameScreenshotSelected[index];
        // LoadImageIntoTexture resizes this 1 by 1 texture to the size of the downloaded image.
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(url);
        yield return www;
        www.LoadImageIntoTexture(texture);
        www.Dispose();
        MoreGameImages[index] = texture;
        // Only the first MoreGamesPanel.Length games get buttons, and MoreGamesPanel2 must be at
        // least as long; the texture is stored for Getdata either way.
        if (index < MoreGamesPanel.Length)
        {
            MoreGamesPanel[index].GetComponent<Image>().overrideSprite = Sprite.Create(MoreGameImages[index], new Rect(0f, 0f, MoreGameImages[index].width, MoreGameImages[index].height), new Vector2(0f, 0f), 100f);
            MoreGamesPanel2[index].GetComponent<Image>().overrideSprite = Sprite.Create(MoreGameImages[index], new Rect(0f, 0f, MoreGameImages[index].width, MoreGameImages[index].height), new Vector2(0f, 0f), 100f);

            MoreGamesPanel[index].onClick.AddListener(() => { OpenUrl(PlayStoreLinkSelected[index]); });
        }
    }

    /// <summary>
    /// Returns null for a game whose screenshot has not finished downloading.
    /// </summary>
    public Texture2D Getdata(int index)
    {
        return MoreGameImages[index];
    }

    public string Getdatalinks(int index)
    {
        return PlayStoreLinkSelected[index];
    }
    public void OpenUrl(string URL)
    {
        Application.OpenURL(URL);
    }

    private void Update()
    {

    }

    /// <summary>
    /// isAllReadyAddedTitle returns false for every index, so each call copies entry gameIndex into
    /// slot selectedIndex and recurses. The selected arrays end up in the same order as the source
    /// arrays, with one recursion level per game.
    /// </summary>
    void RandomTitle()
    {
        if (selectedIndex > Game.Count - 1)
            return;

        if (!isAllReadyAddedTitle(gameIndex))
        {
            GameScreenshotSelected[selectedIndex] = GameScreenshot[gameIndex];
            PlayStoreLinkSelected[selectedIndex] = PlayStoreLink[gameIndex];

            selectedIndex++;
            gameIndex++;
        }

        RandomTitle();
    }

    bool isAllReadyAddedTitle(int index)
    {

        return false;
    }
}
