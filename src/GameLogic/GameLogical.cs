using GameCore;
using UnityEngine;

namespace GameLogic
{
    public class GameLogical : MonoBehaviour
    {
        /// <summary>
        /// Takes the player back to the login page, closing the message link.
        /// </summary>
        public void Relogin(bool auto)
        {
            Debug.Log("Relogin");
            if (MessageCenter.GetSingle() != null)
            {
                MessageCenter.GetSingle().Close();
            }
            Single<UIHandler>.Instance.pageStack.Clear();
            Single<UIHandler>.Instance.ShowPage("LoginPage");
        }
    }
}
