using UnityEngine;

/// <summary>
/// The fired ball: flies toward the tapped point, shows its life on the HUD, eats stars and is
/// removed when its life runs out or it leaves the screen.
/// </summary>
public class Ball : MonoBehaviour
{
    [SerializeField]
    private float mSpeed = 6f;
    [SerializeField]
    private float mLifeTime = 5f;

    public void BallFire(Vector3 pVec)
    {
        GetComponent<Rigidbody2D>().velocity = TCVector.GetSpeed(transform.position, pVec, mSpeed);
    }

    void Update()
    {
        if (GameDefine.kIsGameOver || GameDefine.kIsGamePause)
        {
            return;
        }
        mLifeTime -= Time.deltaTime;
        GameUI.GetIntance().ShowLifeText(Mathf.CeilToInt(mLifeTime));

        Vector3 pSize = GetComponent<SpriteRenderer>().bounds.size;
        if (mLifeTime <= 0f || GameDefine.IsOutOfScreen(transform.position, pSize.x, pSize.y))
        {
            DestroyBall();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag != "MyStar")
        {
            return;
        }
        Destroy(collision.gameObject);
        TCSound.PlaySound(SoundType.kEatStarSound);
        PlayerTouch.GetInstance().mEatStarNum++;
        // The last star wins the level.
        if (PlayerTouch.GetInstance().mEatStarNum >= PlayerTouch.GetInstance().mTargetStarNum)
        {
            GameUI.GetIntance().LoadGameOver(true);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        TCSound.PlaySound(SoundType.kBallCollisionSound);
    }

    public void DestroyBall()
    {
        GameUI.GetIntance().SetLifeVisible(false);
        TCParticle.CreateParticle(ParticleType.kExplosion, transform.position);
        Destroy(gameObject);

        // With no balls left and stars still standing the level is lost.
        PlayerTouch pTouch = PlayerTouch.GetInstance();
        if (pTouch.mBallNum <= 0 && pTouch.mEatStarNum < pTouch.mTargetStarNum)
        {
            GameUI.GetIntance().LoadGameOver(false);
        }
    }
}
