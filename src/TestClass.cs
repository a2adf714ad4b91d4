/*
 * Stores a static callback that captures the given texture, then loads a scene by name.
 */
using UnityEngine;
using System;

public class TestClass
{
  public static Action mustBeCleared = null;

  public void exampleFunc(Texture texture) {
    mustBeCleared = () => {
      Debug.Log(texture.name);
    };
    Application.LoadLevel("another level");
  }
}
