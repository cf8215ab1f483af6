/*
 * Exposes App.UIComponents.RepeatButton under a global-namespace class name, adding no behaviour.
 */
using UnityEngine;
using App.Audio;

public class RepeatButton : App.UIComponents.RepeatButton {

}
