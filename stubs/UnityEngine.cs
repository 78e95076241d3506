/*
 * Stand-in for the game engine (UnityEngine): a plain MonoBehaviour base, Rect, and GUI.Button, which
 * as a renderer stand-in writes the button's text to standard output as one line and is never clicked.
 */
using System;

namespace UnityEngine
{
    public class MonoBehaviour
    {
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }
    }

    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Console.WriteLine(text);
            return false;
        }
    }
}
