/*
 * Copies downloaded screenshots from the scene's ReadData onto level thumbnail buttons and opens
 * the matching store link on click. Start runs once, so only the images and links ReadData holds
 * at that moment are used.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class GetData : MonoBehaviour
{

    public ReadData readData;

    public List<Button> LevelThumbnails;

    public string[] playStoreLinks;

    private void Start()
    {
        readData = FindObjectOfType<ReadData>();
        if (readData != null)
        {
            playStoreLinks = new string[readData.PlayStoreLink.Length];

            // Thumbnail i shows screenshot i, so LevelThumbnails needs an entry for every game.
            // Getdata returns null for images still downloading, and those buttons keep their own
            // sprite.
            for (int i = 0; i < readData.GameScreenshot.Length; i++)
            {
                if (readData.Getdata(i) != null)
                {
                    Debug.Log("get image data");
                    LevelThumbnails[i].GetComponent<Image>().overrideSprite = Sprite.Create(readData.Getdata(i), new Rect(0f, 0f, readData.Getdata(i).width, readData.Getdata(i).height), new Vector2(0f, 0f), 100f);
                    if (readData.PlayStoreLink[i] != null)
                    {
                        playStoreLinks[i] = readData.PlayStoreLink[i];
                    }
                }
            }
        }

    }

    public void OnBtnClick(int index)
    {
        // Without a reader, or for a link that had not arrived when Start ran, a click opens nothing.
        for (int i = 0; readData != null && i < playStoreLinks.Length; i++)
        {
            if (LevelThumbnails[i] == LevelThumbnails[index] && playStoreLinks[i] != null)
            {
                Application.OpenURL(playStoreLinks[i]);
            }
        }
    }
}
