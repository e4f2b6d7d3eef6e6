/*
 * Menu panel with no behaviour of its own beyond the base panel.
 */
using UnityEngine;

public class RNRLoadGameMenuPanel : RNRMenuPanel
{
}
