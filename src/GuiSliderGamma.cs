/// <summary>
/// Gamma slider. Start loads the profile's gamma setting before base.Start draws it, and every box
/// or arrow change passes the updated currentValue to VideoOptions.ChangeGamma.
/// </summary>
public class GuiSliderGamma : GuiSlider
{
    protected override void Start()
    {
        currentValue = VikingSerialization.currentProfile.settings.gamma;
        base.Start();
    }

    public override void BoxClicked(int id)
    {
        base.BoxClicked(id);

        VideoOptions.Instance.ChangeGamma(currentValue);
    }

    public override void ClickedLeft()
    {
        base.ClickedLeft();

        VideoOptions.Instance.ChangeGamma(currentValue);
    }

    public override void ClickedRight()
    {
        base.ClickedRight();

        VideoOptions.Instance.ChangeGamma(currentValue);
    }
}
