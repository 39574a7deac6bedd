/*
 * A panel with no behaviour of its own beyond the base panel's init and open handling.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;
using SydaTia.Game;
using UnityEngine.EventSystems;

public class UIParticalPanel : AbstractPanel
{
    protected override void OnUIInit()
    {
        base.OnUIInit();
    }

    protected override void OnPanelOpen(params object[] args)
    {
        base.OnPanelOpen(args);
    }
}
