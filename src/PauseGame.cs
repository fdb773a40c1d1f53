/*
 * Shows the pause overlay. CreatePauseGame instantiates the prefab under the scene's Canvas, and
 * Awake labels and wires its three buttons in the current language. A click resumes, restarts the
 * level or returns to the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class PauseGame : MonoBehaviour
{
    static public void CreatePauseGame()
    {
        GameObject pDest = GameObject.Instantiate(Resources.Load("Prefabs/PauseGame"), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        GameObject pCanvas = GameObject.Find("Canvas");
        // Passing false keeps the prefab's local layout instead of preserving its world position
        // under the Canvas.
        pDest.transform.SetParent(pCanvas.transform, false);
        pDest.transform.localScale = new Vector3(1, 1, 1);
    }
    void Awake()
    {
		string[] pWordName = new string[3];
		if (GameDefine.kLauguage == GameLauguage.kChina)
		{
			pWordName[0] = "继续";
			pWordName[1] = "重玩";
			pWordName[2] = "主菜单";
		}
		else if (GameDefine.kLauguage == GameLauguage.kTaiwan)
		{
			pWordName[0] = "繼續";
			pWordName[1] = "重玩";
			pWordName[2] = "主菜單";
		}
		else
		{
			pWordName[0] = "Continue";
			pWordName[1] = "Replay";
			pWordName[2] = "Menu";
		}
		for (int i = 0; i < 3; i++)
        {
            string pName = "Button0" + (i + 1).ToString();
            GameObject pObject = transform.Find(pName).gameObject;
			pObject.transform.Find("Text").GetComponent<Text>().text = pWordName[i]; 
			pObject.GetComponent<Button>().onClick.AddListener(() => { ButtonClick(pObject); });
        }
    }
    void ButtonClick(GameObject pObject)
    {
		// The click sound plays before the dialog check, so it is heard even when the click is
		// ignored.
		TCSound.PlaySound(SoundType.kButtonSound);
		if (GameDefine.kIsShowDlg)
        {
            return;
        }
        if (pObject.name == "Button01")
        {
            // Resume destroys the overlay, then clears the shared pause flag, which lets
            // PlayerTouch read input again.
            RemoveSelf();
            GameDefine.kIsGamePause = false;
        }
        else if (pObject.name == "Button02")
        {
            // The level number is zero-padded to three digits, so level 7 loads the scene
            // "Level007".
            string pString = string.Format("{0:D3}", GameDefine.kCurrentGameLevel);
            string pWord = "Level" + pString;
            SceneManager.LoadScene(pWord);
        }
        else if (pObject.name == "Button03")
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
    private void RemoveSelf()
    {
        for (int i = 0; i < 3; i++)
        {
            string pName = "Button0" + (i + 1).ToString();
            GameObject pObject = transform.Find(pName).gameObject;
            Destroy(pObject);
        }
        Destroy(gameObject);
    }
}
