// Stands in for ex2D (the exDev 2D sprite toolkit, v1 API): plain components that keep the state
// the game sets on its sprites.
using UnityEngine;

public class exSprite : MonoBehaviour
{
    public Color color = Color.white;
}

public class exSpriteBorder : MonoBehaviour
{
    public Color color = Color.white;
}
