// The example (host's part): the level scenes Level001..Level042 (one generic layout), the prefabs
// the level scripts load and the Rocket debug scene, built in code as the editor's scenes hold them.
//
// Where the level's things are, in screen pixels from the bottom-left of the 720 x 1280 screen
// (world = (pixel - (360, 640)) / 100; `show` prints each sprite's point):
//   BallPoint 360,140 · stars 160,800  360,900  560,800 · pause corner 690,1240 (taps above-right
//   of it are refused) · Gear1 600,540, then AnchorObject1..2 grow (sprites at 580,715 and 660,715,
//   up to 740 and back) · GravityZone 120,540 · SprayTrigger 240,1180, sprays at 160,1200 then
//   80,1200 · MoveGround 100,340 to 200,340 and back · MachineArm's MovePoint from 620,340 up and
//   right · MaskBody 620,200 · RotateTriangle 100,200. Straight lines from the ball point to each
//   star, to the gear, the zone and the trigger cross nothing else.
using UnityEngine;
using UnityEngine.UI;

static class LevelScenes
{
    public static void Register()
    {
        for (int i = 1; i <= GameDefine.kTotalLevelNum; i++)
        {
            Engine.RegisterScene(string.Format("Level{0:D3}", i), BuildLevel);
        }
        Engine.RegisterScene("Rocket", BuildRocket);
        Engine.RegisterPrefab("Prefabs/GameUI", () =>
        {
            GameObject tUI = Program.Make("GameUI", null, 0f, 0f, typeof(RectTransform), typeof(GameUI));
            Program.Label("LevelNum", tUI.transform, -250f, 600f);
            Program.Label("BallNum", tUI.transform, 0f, 0f);
            Program.Label("GameText", tUI.transform, 0f, 600f);
            Program.Label("BallLifeTime", tUI.transform, 0f, 560f);
            GameObject tPause = Program.Make("PauseButton", tUI.transform, 310f, 610f, typeof(RectTransform), typeof(Button));
            Program.Make("Point", tPause.transform, 20f, -10f, typeof(RectTransform));
            return tUI;
        });
        Engine.RegisterPrefab("Prefabs/PauseGame", () =>
        {
            GameObject tPause = Program.Make("PauseGame", null, 0f, 0f, typeof(RectTransform), typeof(PauseGame));
            for (int i = 1; i <= 3; i++)
            {
                Program.UIButton("Button0" + i, tPause.transform, 0f, 120f - 120f * (i - 1));
            }
            return tPause;
        });
        Engine.RegisterPrefab("Prefabs/GameOver", () =>
        {
            GameObject tOver = Program.Make("GameOver", null, 0f, 0f, typeof(RectTransform));
            GameObject tBoard = Program.Make("Board", tOver.transform, 0f, 0f, typeof(RectTransform));
            Program.Label("WinText", tBoard.transform, 0f, 360f);
            for (int i = 1; i <= 5; i++)
            {
                Program.Label("Text0" + i, tBoard.transform, -120f, 240f - 80f * (i - 1));
            }
            for (int i = 1; i <= 4; i++)
            {
                Program.Label("LabelNum0" + i, tBoard.transform, 120f, 240f - 80f * (i - 1));
            }
            for (int i = 1; i <= 2; i++)
            {
                Program.UIButton("Button0" + i, tBoard.transform, -300f + 200f * i, -220f).GetComponent<Button>().interactable = false;
            }
            return tOver;
        });
        // Each effect is a particle system; its sprite stands for what it draws, so `show` sees it.
        foreach (string tName in new string[] { "Explosion", "Fireworks", "BlockExplosion", "SprayParticle" })
        {
            Engine.RegisterPrefab("Prefabs/Particle/" + tName, () =>
            {
                GameObject tParticle = Program.SpriteObject(tName, null, 0f, 0f, 0.5f, 0.5f);
                tParticle.AddComponent<ParticleSystem>();
                return tParticle;
            });
        }
        // PlayerTouch's serialized ball prefab; the scripts never load this path themselves.
        Engine.RegisterPrefab("Prefabs/Ball", () =>
        {
            GameObject tBall = Program.SpriteObject("Ball", null, 0f, 0f, 0.4f, 0.4f);
            tBall.tag = "MyBall";
            tBall.AddComponent<Rigidbody2D>().gravityScale = 0.01f;
            tBall.AddComponent<CircleCollider2D>().radius = 0.2f;
            tBall.AddComponent<Ball>();
            return tBall;
        });
    }

    static GameObject Part(string pName, Transform pParent, float x, float y, float pSize, string pTag = "Untagged")
    {
        GameObject tObject = Program.SpriteObject(pName, pParent, x, y, pSize, pSize);
        tObject.tag = pTag;
        return tObject;
    }

    static void Box(GameObject pObject, float pSize, bool pTrigger)
    {
        BoxCollider2D tBox = pObject.AddComponent<BoxCollider2D>();
        tBox.size = new Vector2(pSize, pSize);
        tBox.isTrigger = pTrigger;
    }

    static void BuildLevel()
    {
        Program.CameraAndCanvas();
        GameObject.Find("Main Camera").AddComponent<MyCamera>();
        Program.SpriteObject("EdgeSprite", null, 0f, 0f, 7.2f, 12.8f).tag = "MyEdgeSprite";
        Program.Make("GameEdge", null, 0f, 0f).tag = "MyGameEdge";

        GameObject tPlayer = Program.Make("PlayerTouch", null, 0f, 0f);
        Program.Make("BallPoint", tPlayer.transform, 0f, -5f);
        PlayerTouch tTouch = tPlayer.AddComponent<PlayerTouch>();
        Program.Set(tTouch, "mBallPrefabs", Resources.Load("Prefabs/Ball"));
        tTouch.mBallNum = 10;

        float[] tStars = { -2f, 1.6f, 0f, 2.6f, 2f, 1.6f };
        for (int i = 0; i < 3; i++)
        {
            Box(Part("Star" + (i + 1), null, tStars[i * 2], tStars[i * 2 + 1], 0.5f, "MyStar"), 0.5f, true);
        }

        GameObject tGears = Program.Make("GearGroup", null, 0f, 0f);
        GameObject tGear = Part("Gear1", tGears.transform, 2.4f, -1f, 0.8f);
        Box(tGear, 0.8f, false);
        Program.Set(tGear.AddComponent<Gear>(), "mRotateSpeed", 180f);
        for (int i = 1; i <= 2; i++)
        {
            // Twice as tall as its sprite at full size; it grows up from its bottom and back once.
            GameObject tAnchor = Program.Make("AnchorObject" + i, tGears.transform, 1.4f + 0.8f * i, 1f);
            tAnchor.transform.localScale = new Vector3(1f, 2f, 1f);
            Part("RotateScaleObject", tAnchor.transform, 0f, 0f, 0.5f);
            AnchorObject tScale = tAnchor.AddComponent<AnchorObject>();
            Program.Set(tScale, "mAnchorY", 0f);
            Program.Set(tScale, "mTimeOnce", 0.5f);
            Program.Set(tScale, "mExcuteNum", 2);
        }
        tGears.AddComponent<GearGroup>();

        GameObject tZone = Program.Make("GravityZone", null, -2.4f, -1f);
        Box(tZone, 1.2f, true);
        Program.Set(tZone.AddComponent<GravityZone>(), "mGravityScale", 2f);

        GameObject tSprays = Program.Make("SprayGroups", null, 0f, 0f);
        Program.Make("Spray1", tSprays.transform, -2f, 5.6f);
        Program.Make("Spray2", tSprays.transform, -2.8f, 5.6f);
        Box(Part("SprayTrigger", tSprays.transform, -1.2f, 5.4f, 0.6f), 0.6f, true);
        tSprays.AddComponent<SprayGroups>();

        GameObject tGround = Part("MoveGround", null, -2.6f, -3f, 0.6f);
        Program.Make("Point", tGround.transform, 1f, 0f);
        Program.Set(tGround.AddComponent<MoveGround>(), "mStayBeginPointTime", 0.5f);
        Program.Set(tGround.GetComponent<MoveGround>(), "mStayEndPointTime", 0.5f);

        GameObject tArm = Program.Make("MachineArm", null, 2.6f, -3f);
        GameObject tBody = Part("MovePoint", tArm.transform, 0f, 0f, 0.4f);
        tBody.AddComponent<Rigidbody2D>().gravityScale = 0f;
        tArm.AddComponent<MachineArm>().mMovePoint = tBody;

        GameObject tMask = Part("MaskBody", null, 2.6f, -4.4f, 1f);
        MaskBody tFill = tMask.AddComponent<MaskBody>();
        tFill.mScaleBody = Part("ScaleBody", tMask.transform, 0f, 0f, 1f);
        tFill.mSpriteMask = Part("SpriteMask", tMask.transform, 0f, 0f, 1f);

        Part("RotateTriangle", null, -2.6f, -4.4f, 0.6f).AddComponent<RotateTriangle>();
    }

    static void BuildRocket()
    {
        Program.CameraAndCanvas();
        Program.SpriteObject("Ball", null, 0f, -3f, 0.4f, 0.4f);
        GameObject tRocket = Program.Make("Rocket", null, 0f, -3f, typeof(ParticleSystem));
        tRocket.AddComponent<Rocket>();
    }
}
