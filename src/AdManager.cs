/*
 * Declares an empty component deriving from CustomMonoBehaviour, with no members of its own.
 */
using UnityEngine;

public class AdManager : CustomMonoBehaviour
{
}
