/*
 * Spawns a particle effect prefab from Resources/Prefabs/Particle, chosen by ParticleType, at the
 * given position. It then adds a TCParticle component that records the effect's type.
 */
using UnityEngine;

public enum ParticleType
{
    kExplosion      = 0,
    kFireworks      = 1,
    kBlockExplosion = 2,
    kSprayParticle  = 3,
}

public class TCParticle : MonoBehaviour {

    ParticleType mType;

    public static void CreateParticle(ParticleType pType, Vector3 pVec)
    {
        string tPath = "Prefabs/Particle/";

        if (pType == ParticleType.kExplosion)
            tPath += "Explosion";
        else if (pType == ParticleType.kFireworks)
            tPath += "Fireworks";
        else if (pType == ParticleType.kBlockExplosion)
            tPath += "BlockExplosion";
        else if (pType == ParticleType.kSprayParticle)
            tPath += "SprayParticle";

        GameObject go = (GameObject)Instantiate(Resources.Load(tPath));
        // z is set to 0 whatever the caller's position holds, so only x and y are taken.
        go.transform.position = new Vector3(pVec.x, pVec.y, 0.0f);
        go.AddComponent<TCParticle>();
        go.GetComponent<TCParticle>().InitParticle(pType);
    }

    void InitParticle(ParticleType pType)
    {
        mType = pType;
    }
}
