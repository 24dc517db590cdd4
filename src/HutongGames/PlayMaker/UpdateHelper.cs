/*
 * Offers a static SetDirty that takes an Fsm and does nothing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public class UpdateHelper
    {
        public static void SetDirty(Fsm fsm) { }
    }
}
