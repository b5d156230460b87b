/*
 * A Draggable subclass whose OnEnable and OnDisable only call the base versions.
 */
using UnityEngine;

public class SliderThumb : Draggable {
    void OnEnable() {
        base.OnEnable();
    }
    
    new void OnDisable() {
        base.OnDisable();
    }
}
