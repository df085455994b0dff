/// <summary>
/// Sound volume slider. Start loads the profile's sound setting before base.Start draws it, and
/// every box or arrow change passes the updated currentValue to AudioOptions.ChangeSound.
/// </summary>
public class GuiSliderSoundVolume : GuiSlider
{
    protected override void Start()
    {
        currentValue = VikingSerialization.currentProfile.settings.sound;
        base.Start();
    }

    public override void BoxClicked(int id)
    {
        base.BoxClicked(id);

        AudioOptions.Instance.ChangeSound(currentValue);
    }

    public override void ClickedLeft()
    {
        base.ClickedLeft();

        AudioOptions.Instance.ChangeSound(currentValue);
    }

    public override void ClickedRight()
    {
        base.ClickedRight();

        AudioOptions.Instance.ChangeSound(currentValue);
    }
}
