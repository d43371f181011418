/*
 * A trigger pickup: when the player's collider enters, it sets the player's PlayerSword component
 * according to curSwordType and plays the upgrade-sword animation on this object's Animator.
 */
using UnityEngine;

public class SwordSwitch : MonoBehaviour {

    public enum SwordType
    {
        swordEnable,
        swordUpgrade,
        swordDisable,
    }

    //enum
    public SwordType curSwordType;

    PlayerSword playerSword;
    Animator anim;


    void Start ()
    {
        playerSword = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerSword>();
        anim = GetComponent<Animator>();
    }


    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("PlayerCollider"))
        {
            //determine what kind of interaction should happen
            SetSword();
            anim.Play("upgrade-sword");
        }
    }

    /// <summary>
    /// Enable and upgrade both switch the component on, but only upgrade sets swordUpgrade; disable
    /// leaves swordUpgrade as it was.
    /// </summary>
    void SetSword()
    {
        //if sword is enable
        if (curSwordType == SwordType.swordEnable)
        {
            playerSword.enabled = true;
        }

        //if sword is disable
        if (curSwordType == SwordType.swordDisable)
        {
            playerSword.enabled = false;
        }

        //if sword is upgrade
        if (curSwordType == SwordType.swordUpgrade)
        {
            playerSword.enabled = true;
            playerSword.swordUpgrade = true;
        }


    }

}
