// Stand-in of the Unity player: the game's scenes, built in code from blank placeholders.
using UnityEngine;

namespace Player
{
    public static partial class Scenes
    {
    }
}
