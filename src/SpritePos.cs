/*
 * Empty component marked to run in edit mode; it holds no logic.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpritePos : MonoBehaviour
{
}
