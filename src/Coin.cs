/*
 * Marks itself a COIN and starts two endless iTween loops on model: a full turn each second and a
 * half-second vertical bob.
 */
using UnityEngine;

public class Coin : Collectable
{

    void Start()
    {


        itemType = CollectableEnum.COIN;

        iTween.RotateAdd(model, iTween.Hash("y", 360f, "time", 1f, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop));
        iTween.MoveAdd(model, iTween.Hash("y", 1f, "time", 0.5f, "easetype", iTween.EaseType.easeOutCirc, "looptype", iTween.LoopType.pingPong));



    }


}
