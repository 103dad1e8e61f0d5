/*
 * A Unity component whose Start method is empty and which holds no state.
 */
using UnityEngine;

namespace Ord.Client.Menu
{
    
    public class CBattleResult : MonoBehaviour
    {
        private void Start()
        {
            
        }
    }
    
}
