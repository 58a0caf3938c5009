/*
 * Unity lifecycle hooks call Settings and Init, whose bodies, like Update, are empty.
 */
using UnityEngine;

public class RoadModeController : MonoBehaviour {
    private void Awake() {
        Settings();
    }
    private void Settings() {

    }
    private void Start() {
        Init();
    }
    private void Init() {

    }

    private void Update() {

    }
}
