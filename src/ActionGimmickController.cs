/*
 * Drives a scene gimmick whose behaviour depends on its type: a chest that opens once, a saw whose
 * switch state sets an animator flag, and a destroy path shared by both. Start must run before the
 * public calls, because it caches the Animator they use, and chestVFX is shown or hidden in step
 * with each state.
 */
using UnityEngine;
using MadCommons;
using UnityEngine.UI;
public class ActionGimmickController : MonoBehaviour {
    public ActionGimmickType type;
    public ChestState chestState;
    public GameObject chestVFX;
    public int indexVFXDestroy = 9;
    public int indexSFXDestroy = 0;

    Animator anim;



    // Use this for initialization
    void Start()
    {
        // Cached before the type branch because SetSwitchOff below already uses it.
        anim = GetComponent<Animator>();

        if (this.type == ActionGimmickType.eTreasureBox)
        {
            chestState = ChestState.eClosed;
            chestVFX.SetActive(true);
        }
        else if (this.type == ActionGimmickType.eCircleSaw)
        {
            SetSwitchOff(false);
        }
    }
	

    public bool SetOpen()
    {
        if (this.gameObject.activeSelf == false)
            return false;

        // Only a closed chest opens, so a second call returns false and spawns no effects.
        if(chestState == ChestState.eClosed)
        {
            anim.SetBool("Open", true);

            mEFXManager.instance.GetEffectInitiate(VFXType.eHit, 5, this.transform.position, Quaternion.Euler(-90, 0, 0));
            mEFXManager.instance.GetEffectInitiate(VFXType.eHit, 6, this.transform.position, Quaternion.identity);
            chestState = ChestState.eOpened;
            chestVFX.SetActive(false);

            return true;
        }

        return false;

    }


    public void SetDestroy()
    {
        if (this.gameObject.activeSelf == false)
            return;

        // Zero or negative skips the effect, but the object is still deactivated.
        if (indexVFXDestroy > 0)
        {
            GameObject effect = mEFXManager.instance.GetEffectInitiate(VFXType.eHit, indexVFXDestroy, this.transform.position + new Vector3(0, 0.1f, 0), Quaternion.Euler(-90, 0, 0));

            ParticleController script = effect.GetComponent<ParticleController>();

            if (script != null)
                script.PlayParticles();
        }

        this.gameObject.SetActive(false);
    }



    public void SetSwitchOff(bool _bOff)
    {
        anim.SetBool("SawSwitchOff", _bOff);

        if(_bOff == true)
        {
            chestVFX.SetActive(false);
        }
        else
        {
            chestVFX.SetActive(true);
        }
    }
}
