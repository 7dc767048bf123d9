/*
 * Lets an Animator state switch a game action: entering the state calls AnimationAction(true) and
 * leaving it calls AnimationAction(false). Only the "Drink" type acts, passing the flag to
 * GameController's ivAction when one is set.
 */
using UnityEngine;

namespace Belderix.Player
{
    public class AniamtionStateBehavior : StateMachineBehaviour
    {
        /// <summary>
        /// Chosen per state in the Inspector; any value other than "Drink" makes both callbacks do
        /// nothing.
        /// </summary>
        [SerializeField]
        string animationType = "Drink";
     

        //override functions

        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {            
            AnimationAction(true);
        }

        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {            
            AnimationAction(false);
        }

        void AnimationAction(bool isActive)
        {
            switch (animationType)
            {
                case "Drink":
                    Debug.Log("I am here");
                    if(GameController.Instance.ivAction)
                    {
                        GameController.Instance.ivAction.OnPlayerDrinkModel(isActive);
                    }
                    break;
                default:
                    break;
            }
        }
    }

}
