/*
 * Keeps one persistent AudioSource object per sound type and plays them on request. CreateAllSound
 * loads each clip from Resources/Sound into its own GameObject that survives scene loads, and
 * repeat calls build nothing new. PlaySound looks up the object by type and does nothing if
 * CreateAllSound has not run. Each sound shares one source, so a new Play restarts it instead of
 * layering.
 */
using UnityEngine;

public enum SoundType
{
    kButtonSound        = 0,
    kGameWinSound       = 1,
    kGameLoseSound      = 2,
    kBallCollisionSound = 3,
    kEatStarSound       = 4,
}

public class TCSound : MonoBehaviour {

    static GameObject           mButtonSound = null;
    static GameObject           mGameWinSound = null;
    static GameObject           mGameLoseSound = null;
    static GameObject           mBallCollisionSound = null;
    static GameObject           mEatStarSound = null;

    //------------

    public static void CreateAllSound()
    {
        // Only the button sound is checked, since all five are created together in this block.
        if (!mButtonSound)
        {
            mButtonSound = CreateSound(SoundType.kButtonSound);
            mGameWinSound = CreateSound(SoundType.kGameWinSound);
            mGameLoseSound = CreateSound(SoundType.kGameLoseSound);
            mBallCollisionSound = CreateSound(SoundType.kBallCollisionSound);
            mEatStarSound = CreateSound(SoundType.kEatStarSound);
        }

    }

    public static void PlaySound(SoundType pType)
    {
        GameObject tSound = GetObject(pType);
        if (tSound)
        {
            // The collision sound plays lower and quieter, with the values set on its shared
            // source before each play.
            if (pType == SoundType.kBallCollisionSound)
            {
                tSound.GetComponent<AudioSource>().pitch = 0.8f;
                tSound.GetComponent<AudioSource>().volume = 0.15f;
            }

            tSound.GetComponent<AudioSource>().Play();
        }
    }

    static GameObject CreateSound(SoundType pType)
    {
        string tPath = "Sound/";

        if (pType == SoundType.kButtonSound)
            tPath += "Button01";
        else if (pType == SoundType.kGameWinSound)
            tPath += "GL_Win";
        else if (pType == SoundType.kGameLoseSound)
            tPath += "GL_Fail";
        else if (pType == SoundType.kBallCollisionSound)
            tPath += "BallCollision01";
        else if (pType == SoundType.kEatStarSound)
            tPath += "Ani_prop";
        else
            return null;
        
        AudioClip tClip = Resources.Load(tPath) as AudioClip;
        GameObject tAudio = new GameObject();
        tAudio.AddComponent<AudioSource>();
        tAudio.GetComponent<AudioSource>().clip = tClip;

        // Without this, a scene change would destroy the objects while the static fields still
        // refer to them, and the Unity null check in CreateAllSound would then rebuild them.
        DontDestroyOnLoad(tAudio);
        return tAudio;
    }

    static GameObject GetObject(SoundType pType)
    {
        if (pType == SoundType.kButtonSound)
            return mButtonSound;
        else if (pType == SoundType.kGameWinSound)
            return mGameWinSound;
        else if (pType == SoundType.kGameLoseSound)
            return mGameLoseSound;
        else if (pType == SoundType.kBallCollisionSound)
            return mBallCollisionSound;
        else if (pType == SoundType.kEatStarSound)
            return mEatStarSound;
        else
            return null;
    }
}
