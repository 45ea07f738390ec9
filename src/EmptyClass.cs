/*
 * Declares an internal class with no members or behaviour.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

internal class EmptyClass
{

}
