/// <summary>
/// Ambient volume slider. Start loads the profile's ambient setting before base.Start draws it, and
/// every box or arrow change passes the updated currentValue to AudioOptions.ChangeAmbient.
/// </summary>
public class GuiSliderAmbientVolume : GuiSlider
{
    protected override void Start()
    {
        currentValue = VikingSerialization.currentProfile.settings.ambient;
        base.Start();
    }

    public override void BoxClicked(int id)
    {
        base.BoxClicked(id);

        AudioOptions.Instance.ChangeAmbient(currentValue);
    }

    public override void ClickedLeft()
    {
        base.ClickedLeft();

        AudioOptions.Instance.ChangeAmbient(currentValue);
    }

    public override void ClickedRight()
    {
        base.ClickedRight();

        AudioOptions.Instance.ChangeAmbient(currentValue);
    }
}
