/*
 * Reasons a binding source can be rejected; None, valued zero, means no rejection.
 */
namespace InControl
{
    public enum BindingSourceRejectionType
    {
        None = 0,
        DuplicateBindingOnAction,
        DuplicateBindingOnActionSet
    }
}
