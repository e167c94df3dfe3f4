/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using UnityEngine;

namespace Politics {
public class UIMobile : MonoBehaviour {}
}
