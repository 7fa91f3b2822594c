/*
 * Holds four serializable sliding settings, with their defaults set in the constructor.
 */
using UnityEngine;

[System.Serializable]
public class CharacterMotorSliding  {
    public bool enabled;
    public float slidingSpeed;
    public float sidewaysControl;
    public float speedControl;
    /// <summary>
    /// Defaults: sliding enabled, speed 15, sideways control 1.0 and speed control 0.4.
    /// </summary>
    public CharacterMotorSliding () {
        enabled = true;
        slidingSpeed = 15;
        sidewaysControl = 1.0f;
        speedControl = 0.4f;
    }
}
