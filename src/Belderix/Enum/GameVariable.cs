/*
 * Empty MonoBehaviour with no fields, methods or behaviour of its own.
 */
using UnityEngine;

namespace Belderix.Enum
{
    public class GameVariable : MonoBehaviour
    {




    }
}
