/*
 * Each time the object is enabled, polls its particle system every half second. IsAlive(true) also
 * checks child systems. Once no particles remain alive, the object is deactivated or destroyed,
 * depending on OnlyDeactivate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Auto Destruction of a GameObject with particle when there is no particle alive
[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();

        while (ps != null)
        {
            yield return new WaitForSeconds(0.5f);
            if (!ps.IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    gameObject.SetActive(false);
                }
                else
                { Destroy(gameObject); }
                break;
            }
        }
    }
}
