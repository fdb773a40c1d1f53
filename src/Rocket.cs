/*
 * Moves the object named Ball toward each new touch or left click with a one-second DOTween move
 * and ignores further input until that move completes. While the ball moves, every live particle
 * of this object's particle system is placed on the ball's position each frame.
 */
using UnityEngine;
using DG.Tweening;

public class Rocket : MonoBehaviour
{
    ParticleSystem particleSys;
    ParticleSystem.Particle[] particles;
    GameObject mBall;

    bool mIsMove;


    // Use this for initialization
    void Awake ()
    {
        mBall = GameObject.Find("Ball");
        particleSys = GetComponent<ParticleSystem>();
        if (particleSys)
        {
            particles = new ParticleSystem.Particle[particleSys.main.maxParticles];    // dynamically allocate size for particle array
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Touch(touch.position);
            }
        }

        // A left mouse click starts a move the same way a new touch does.
        if (Input.GetMouseButtonDown(0))
        {
            Touch(Input.mousePosition);
        }

        if (mIsMove)
        {
            UpdateParticle(mBall.transform.position);
        }
        
	}

    private void Touch(Vector2 pVec)
    {
        if (mIsMove)
        {
            return;
        }

        Vector3 pTouchPoint = new Vector3(pVec.x, pVec.y, 0);
        Vector3 pToPos = Camera.main.ScreenToWorldPoint(pTouchPoint);
        // Z is reset to 0 so the target stays in the 2D plane whatever depth ScreenToWorldPoint
        // returns.
        pToPos = new Vector3(pToPos.x,  pToPos.y, 0); 

        // While the tween runs, mIsMove blocks new targets and makes Update move the particles;
        // BallMoveOver clears it when the tween completes.
        mBall.transform.DOMove(pToPos, 1.0f).OnComplete(BallMoveOver);

        mIsMove = true;
    }

    private void BallMoveOver()
    {
        mIsMove = false;
    }

    private void UpdateParticle(Vector2 pVec)
    {
        if (particleSys)
        {
            // get the particles, replace the ones being emitted with different trail properties, then save it again
            int currentParticleCount = particleSys.GetParticles(particles);
            for (int i = 0; i < currentParticleCount; ++i)
            {
                // Each live particle is set to the ball's current position, with z 0 from the
                // Vector2.
                particles[i].position = pVec;
            }
            particleSys.SetParticles(particles, currentParticleCount);
        }
    }
}
