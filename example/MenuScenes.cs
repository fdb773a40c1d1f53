// The example (host's part): the menu-side scenes and the dialog prefab, built in code as the
// editor's scenes hold them.
using UnityEngine;
using UnityEngine.UI;

static class MenuScenes
{
    public static void Register()
    {
        Engine.RegisterPrefab("Prefabs/TCDlg", () =>
        {
            GameObject tDlg = Program.Make("TCDlg", null, 0f, 0f, typeof(RectTransform));
            Program.Label("Text", tDlg.transform, 0f, 60f);
            Program.UIButton("YesButton", tDlg.transform, -120f, -80f, "Yes");
            Program.UIButton("NoButton", tDlg.transform, 120f, -80f, "No");
            return tDlg;
        });
        Engine.RegisterScene("MainMenu", BuildMainMenu);
    }

    static void BuildMainMenu()
    {
        Canvas tCanvas = Program.CameraAndCanvas();
        GameObject tMenu = Program.Make("MainMenu", tCanvas.transform, 0f, 0f, typeof(RectTransform), typeof(MainMenu));
        Program.Label("PlayerNum", tMenu.transform, 0f, 560f);
        Program.Label("Country", tMenu.transform, 0f, 520f);
        for (int i = 1; i <= 5; i++)
        {
            Program.UIButton(i.ToString(), tMenu.transform, 0f, 200f - 110f * (i - 1));
        }
        GameObject tInput = Program.Make("InputField", tMenu.transform, 0f, 380f, typeof(RectTransform), typeof(InputField), typeof(InputWord));
        Program.Label("Placeholder", tInput.transform, 0f, 0f);
        // The scene wires the field's end of edit to InputWord.InputOver.
        tInput.GetComponent<InputField>().onEndEdit.AddListener(pText => tInput.GetComponent<InputWord>().InputOver());
    }
}
