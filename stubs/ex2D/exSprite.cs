// Stand-in for ex2D's sprite component: the game only names the type.
using UnityEngine;

public class exSprite : MonoBehaviour
{
}
