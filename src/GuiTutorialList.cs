/*
 * Builds the tutorial menu list from the tutorials marked available in GameStats, with one row per
 * enum value. It refills and scrolls to the top each time it is enabled, and clears every
 * inventory button and hint on enable and on disable. A static Instance is set in Awake and
 * cleared in OnDestroy.
 */
using System;
using System.Collections.Generic;

public class GuiTutorialList : Gui.Scroll.AScroller
{
    [UnityEngine.HideInInspector]
    public static GuiTutorialList Instance = null;

    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        RefillTutorialList();
        GoToTop( true );

        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();
    }

    protected override void OnDestroy()
    {
        Instance = null;
    }

    public void RefillTutorialList()
    {
        List< ElementHolder > holders = new List< ElementHolder >();

        bool firstSpecial = false;

        // Loops over as many indexes as TutorialMessageType has names and skips 0, so
        // availableTutorials needs at least that many entries.
        for( int i = 0; i < Enum.GetNames( typeof( TutorialMessageType ) ).Length; ++i )
        {
            if( i == 0 )
                continue;

            if( GameStats.availableTutorials[i] )
            {
                // Indexes 2 to 5 share a single row. Because the loop counts up, only the lowest
                // available index among them is added: for example, with 3 and 5 available and 2
                // not, only "3" is added.
                if( i == 3 || i == 4 || i == 5 || i == 2 )
                {
                    if( firstSpecial == false )
                    {
                        holders.Add( new ElementHolder( i.ToString(), ( VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && i == 8 ), HolderSpawnPriority.Default, null ) );
                        firstSpecial = true;
                    }
                    else
                        continue;
                }
                else
                {
                    // Index 8 is marked excluded while keyboard and mouse is the last active
                    // device, and GuiTutorialElement then draws it in the locked color.
                    holders.Add( new ElementHolder( i.ToString(), ( VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && i == 8 ), HolderSpawnPriority.Default, null ) );
                }
            }
        }

        SetElementHolders( holders );
    }
}
