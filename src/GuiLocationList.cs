/*
 * A scrollable list of raid destinations. Enabling it refills the list from the raid menu's
 * mapLocations. RefillLocations adds five region headers, groups each sublocation under its
 * header, updates the raid menu's map items, and selects the grayed-out (current) entry. Pressing
 * Submit or left-clicking a sublocation runs a player availability check. If it passes, a
 * grayed-out location backs out of the menu and any other one changes the scene.
 */
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class GuiLocationList : Gui.Scroll.AScroller
{
    protected override void Update()
    {
        base.Update();
        // Submit is ignored while a message box is showing.
        if (MessageBox.visible)
        {
            return;
        }
        if (VInput.Submit.WasPressed)
        {
            this.OnSubmitOrClick();
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (GuiMain.Instance && GuiMain.Instance.raids && GuiMain.Instance.raids.locationList)
        {
            GuiMain.Instance.raids.locationList.RefillLocations(GuiMain.Instance.raids.mapLocations);
        }
    }

    public void RefillLocations(List<GuiRaidMenu.Location> locationsList)
    {
        if (GuiMain.Instance && GuiMain.Instance.raids)
        {
            List<Gui.Scroll.AScroller.ElementHolder> holders = new List<Gui.Scroll.AScroller.ElementHolder>();
            GuiRaidMenu.Location location = null;
            // The region headers are added to a copy, so the list the caller passed is left as it
            // was.
            locationsList = new List<GuiRaidMenu.Location>(locationsList);
            locationsList.Add(this.CreateMainLocation(2502, GuiRaidMenu.MapIdentification.Thole));
            locationsList.Add(this.CreateMainLocation(2511, GuiRaidMenu.MapIdentification.Outlands));
            locationsList.Add(this.CreateMainLocation(2531, GuiRaidMenu.MapIdentification.Taymuria));
            locationsList.Add(this.CreateMainLocation(2532, GuiRaidMenu.MapIdentification.Corwenth));
            locationsList.Add(this.CreateMainLocation(2533, GuiRaidMenu.MapIdentification.SuraWasteland));
            locationsList = this.SortLocations(locationsList);
            // Index of the grayed-out entry in the sorted list. If several entries are grayed out,
            // the last one wins.
            int index = -1;
            if (GuiMain.Instance && GuiMain.Instance.raids && GuiMain.Instance.raids.questMarker.Length > 0)
            {
                int i = 0;
                while (i < GuiMain.Instance.raids.questMarker.Length)
                {
                    // Every quest marker is hidden first, and markers are then turned on again per
                    // location below.
                    GuiMain.Instance.raids.questMarker[i].gameObject.SetActive(false);
                    i++;
                }
            }
            for (int j = 0; j < locationsList.Count; j++)
            {
                if (locationsList[j].isSubLocation)
                {
                    holders.Add(new Gui.Scroll.AScroller.ElementHolder(locationsList[j], false, Gui.Scroll.AScroller.HolderSpawnPriority.Default, null));
                    GuiRaidItem guiSublocationElement = GuiMain.Instance.raids.GetGuiSublocationElement(locationsList[j].name);
                    if (guiSublocationElement)
                    {
                        guiSublocationElement.gameObject.SetActive(true);
                    }
                }
                else
                {
                    // Header holders use 60, matching the height that GuiLocationElement gives
                    // header rows.
                    holders.Add(new Gui.Scroll.AScroller.ElementHolder(locationsList[j], 60f, true, Gui.Scroll.AScroller.HolderSpawnPriority.Default, null));
                }
                if (locationsList[j].isGrayedOut)
                {
                    index = j;
                    GuiRaidItem currentElement = GuiMain.Instance.raids.GetGuiSublocationElement(locationsList[j].name);
                    if (currentElement)
                    {
                        currentElement.SetCurrent();
                    }
                    if (GuiMain.Instance && GuiMain.Instance.raids)
                    {
                        GuiMain.Instance.raids.SetSublocationSpriteAndText(locationsList[j].name);
                    }
                    location = locationsList[j];
                }
                if (locationsList[j].isQuestMarker)
                {
                    GuiRaidItem markerElement = GuiMain.Instance.raids.GetGuiSublocationElement(locationsList[j].name);
                    if (markerElement)
                    {
                        // The marker is passed true for every quest location except the current
                        // (grayed-out) one.
                        markerElement.SetQuestMarker(!locationsList[j].isGrayedOut);
                    }
                }
            }
            this.SetElementHolders(holders);
            if (index != -1)
            {
                // The index of a sorted entry equals the holder index, because one holder is added
                // per entry in the same order.
                this.SelectElement(index);
                if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && location != null)
                {
                    GuiMain.Instance.raids.SelectMapLocation(location);
                }
            }
        }
    }

    public void Clear()
    {
        this.ClearHolders();
    }

    private GuiRaidMenu.Location CreateMainLocation(int nameId, GuiRaidMenu.MapIdentification identification)
    {
        return new GuiRaidMenu.Location
        {
            name = nameId,
            mapIdentification = identification,
            isSubLocation = false
        };
    }

    /// <summary>
    /// Each header is followed by the sublocations that share its map identification, in input
    /// order. Headers with no sublocations are dropped. Example: [A(Thole), H_Thole, H_Taymuria]
    /// becomes [H_Thole, A]. Sublocations that match no header are left out.
    /// </summary>
    private List<GuiRaidMenu.Location> SortLocations(List<GuiRaidMenu.Location> locations)
    {
        List<GuiRaidMenu.Location> sortedLocations = new List<GuiRaidMenu.Location>();
        for (int i = 0; i < locations.Count; i++)
        {
            if (!locations[i].isSubLocation)
            {
                bool hasNoDestinations = true;
                sortedLocations.Add(locations[i]);
                for (int j = 0; j < locations.Count; j++)
                {
                    if (locations[j].isSubLocation && locations[j].mapIdentification == locations[i].mapIdentification)
                    {
                        sortedLocations.Add(locations[j]);
                        hasNoDestinations = false;
                    }
                }
                if (hasNoDestinations)
                {
                    sortedLocations.Remove(locations[i]);
                }
            }
        }
        return sortedLocations;
    }

    protected override void OnElementClicked(Gui.Scroll.ClickedElementInfo elementInfo)
    {
        if (elementInfo.ButtonPressed != PointerEventData.InputButton.Left)
        {
            return;
        }
        this.OnSubmitOrClick();
    }

    private void OnSubmitOrClick()
    {
        if (!(base.SelectedElementContent is GuiRaidMenu.Location))
        {
            return;
        }
        if (TutorialMessage.visible)
        {
            return;
        }
        GuiRaidMenu.Location location = base.SelectedElementContent as GuiRaidMenu.Location;
        // Headers cannot be entered.
        if (!location.isSubLocation)
        {
            return;
        }
        // When the first check fails, it is called again with true instead of false.
        if (PlayerManager.CheckPlayerAvailability(location.mapPath, false, null))
        {
            if (location.isGrayedOut)
            {
                if (GuiMain.Instance && GuiMain.Instance.raids)
                {
                    GuiMain.Instance.raids.BackButton();
                }
            }
            else
            {
                // The game is unpaused before the scene change starts.
                Game.Instance.SetPaused(false, true);
                Game.Instance.ChangeScene(location.mapPath, location.spawnPoint, true, true, location.sceneName, true, false);
            }
        }
        else
        {
            PlayerManager.CheckPlayerAvailability(location.mapPath, true, null);
        }
    }
}
