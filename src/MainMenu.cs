/*
 * Declares MainMenu as a HudManager subclass that adds no members.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : HudManager
{

}
