// The example (host's part): the menu-side scenes and the dialog prefab, built in code as the
// editor's scenes hold them.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers builders for the dialog, level-select button, lock and rank-text prefabs by their
/// resource paths, and for the main menu, level-select and rank scenes by name. Program.Main calls
/// Register before it loads the first scene. Each scene builder first makes the camera and canvas,
/// then a root object that carries the scene's script, with the children that script finds by name.
/// The select and rank builders fetch three of these prefabs again through Resources.Load, by the
/// same paths, and hand them to their scripts' serialized fields.
/// </summary>
static class MenuScenes
{
    public static void Register()
    {
        // The dialog puts its text 60 px above its centre, Yes 120 px to the left and No 120 px to
        // the right. Both buttons are skinned so that `show` reports their moves.
        Engine.RegisterPrefab("Prefabs/TCDlg", () =>
        {
            GameObject tDlg = Program.Make("TCDlg", null, 0f, 0f, typeof(RectTransform));
            Program.Label("Text", tDlg.transform, 0f, 60f);
            Skin(Program.UIButton("YesButton", tDlg.transform, -120f, -80f, "Yes"));
            Skin(Program.UIButton("NoButton", tDlg.transform, 120f, -80f, "No"));
            return tDlg;
        });
        Engine.RegisterPrefab("Prefabs/SLButton", () =>
        {
            // Unlike the other buttons, this one is sized in world units (a 2 x 2 sprite with no
            // RectTransform), matching SelectGame's world-unit layout.
            GameObject tButton = Program.SpriteObject("SLButton", null, 0f, 0f, 2f, 2f);
            tButton.AddComponent<Button>();
            Program.Label("Text", tButton.transform, 0f, 0.2f);
            for (int i = 1; i <= 3; i++)
            {
                // For i = 1, 2, 3 the stars land at x = -0.6, 0 and 0.6, in a row 0.6 below the
                // button's centre.
                Program.SpriteObject("Star0" + i, tButton.transform, 0.6f * (i - 2), -0.6f, 0.5f, 0.5f);
            }
            return tButton;
        });
        Engine.RegisterPrefab("Prefabs/Lock", () => Program.SpriteObject("Lock", null, 0f, 0f, 2f, 2f));
        // Label returns its Text, so .gameObject hands back the object itself, as the other prefab
        // builders do.
        Engine.RegisterPrefab("Prefabs/RankText", () => Program.Label("RankText", null, 0f, 0f).gameObject);
        Engine.RegisterScene("MainMenu", BuildMainMenu);
        Engine.RegisterScene("SelectScene", BuildSelectScene);
        Engine.RegisterScene("RankScene", BuildRankScene);
    }

    /// <summary>The button's image, so that `show` prints where it is (a dialog's move with its pop-in).</summary>
    static void Skin(GameObject pButton)
    {
        // The sprite takes the button's own name, and `show` prints that name in brackets.
        pButton.AddComponent<SpriteRenderer>().sprite = new Sprite(pButton.name, 200f, 80f);
    }

    static void BuildMainMenu()
    {
        Canvas tCanvas = Program.CameraAndCanvas();
        GameObject tMenu = Program.Make("MainMenu", tCanvas.transform, 0f, 0f, typeof(RectTransform), typeof(MainMenu));
        Program.Label("PlayerNum", tMenu.transform, 0f, 560f);
        Program.Label("Country", tMenu.transform, 0f, 520f);
        for (int i = 1; i <= 5; i++)
        {
            // The buttons are named "1" to "5" and stacked 110 px apart, at y = 200, 90, -20, -130
            // and -240.
            Skin(Program.UIButton(i.ToString(), tMenu.transform, 0f, 200f - 110f * (i - 1)));
        }
        // The field sits at 380 px, between the two labels above and the buttons below.
        GameObject tInput = Program.Make("InputField", tMenu.transform, 0f, 380f, typeof(RectTransform), typeof(InputField), typeof(InputWord));
        Program.Label("Placeholder", tInput.transform, 0f, 0f);
        // The scene wires the field's end of edit to InputWord.InputOver.
        tInput.GetComponent<InputField>().onEndEdit.AddListener(pText => tInput.GetComponent<InputWord>().InputOver());
    }

    /// <summary>SelectGame lays out its buttons in world units, so it sits at the root, off the canvas.</summary>
    static void BuildSelectScene()
    {
        Program.CameraAndCanvas();
        GameObject tSelect = Program.Make("SelectGame", null, 0f, 0f, typeof(SelectGame));
        Program.Make("MoveLayer", tSelect.transform, 0f, 0f);
        Program.SpriteObject("PreButton", tSelect.transform, -2.6f, -5.4f, 1f, 1f).AddComponent<Button>();
        Program.SpriteObject("NextButton", tSelect.transform, 2.6f, -5.4f, 1f, 1f).AddComponent<Button>();
        Program.Make("RectBottomFlag", tSelect.transform, 0f, -3.5f);
        Program.SpriteObject("WhitePoint", tSelect.transform, 0f, -4.2f, 0.3f, 0.3f);
        Program.SpriteObject("BlackPoint", tSelect.transform, 0f, -4.2f, 0.3f, 0.3f);
        // Program.Set writes the script's serialized fields by reflection, standing in for the
        // editor's prefab slots.
        Program.Set(tSelect.GetComponent<SelectGame>(), "mSLButton", Resources.Load("Prefabs/SLButton"));
        Program.Set(tSelect.GetComponent<SelectGame>(), "mLock", Resources.Load("Prefabs/Lock"));
    }

    static void BuildRankScene()
    {
        Canvas tCanvas = Program.CameraAndCanvas();
        GameObject tRank = Program.Make("RankScene", tCanvas.transform, 0f, 0f, typeof(RectTransform), typeof(RankScene));
        Program.Label("MyRank", tRank.transform, 0f, 560f);
        // The close button sits in the top-right corner at 300, 580.
        Program.Make("CloseButton", tRank.transform, 300f, 580f, typeof(RectTransform), typeof(Button));
        GameObject tPanel = Program.Make("Panel", tRank.transform, 0f, 0f, typeof(RectTransform));
        GameObject tView = Program.Make("ScrollView", tPanel.transform, 0f, -40f, typeof(RectTransform));
        ((RectTransform)tView.transform).sizeDelta = new Vector2(640f, 640f);
        // Content is nested as ScrollView/Viewport/Content and starts 300 px above the view's
        // centre.
        GameObject tContent = Program.Make("Content", Program.Make("Viewport", tView.transform, 0f, 0f, typeof(RectTransform)).transform, 0f, 300f, typeof(RectTransform));
        ((RectTransform)tContent.transform).sizeDelta = new Vector2(640f, 0f);
        string[] tColumns = { "No", "Name", "Country", "GameLevel" };
        // For i = 0..3, x = -240, -80, 80 and 240. Each column gets a header label at 460 px in
        // the panel and a 160 x 40 cell at -20 px inside Content, named the same as the header.
        for (int i = 0; i < 4; i++)
        {
            Program.Label(tColumns[i], tPanel.transform, -240f + 160f * i, 460f);
            ((RectTransform)Program.Make(tColumns[i], tContent.transform, -240f + 160f * i, -20f, typeof(RectTransform)).transform).sizeDelta = new Vector2(160f, 40f);
        }
        Program.Set(tRank.GetComponent<RankScene>(), "mTextObject", Resources.Load("Prefabs/RankText"));
    }
}
