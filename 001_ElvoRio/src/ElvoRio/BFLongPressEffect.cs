/*
 * Declares a routing effect, resolved by the ID "WelsaRo.BFLongPressEffect", and two attached
 * properties for a command and its parameter. Any bindable view can carry these. Views set and
 * read the values through the static accessor pairs, which store them on the view itself.
 */
using System.Windows.Input;
using Xamarin.Forms;

namespace ElvoRio;

/// <summary>
/// A Xamarin Forms control effect to handle long presses.
/// </summary>
[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true, Feature = "renaming")]
public class BFLongPressEffect : RoutingEffect
{
    #region "PUBLIC PROPERTIES"

    /// <summary>
    /// Both attached properties default to null, so GetCommand and GetCommandParameter return null
    /// on a view where nothing was set.
    /// </summary>
    public static readonly BindableProperty CommandProperty = BindableProperty.CreateAttached("Command", typeof(ICommand), typeof(BFLongPressEffect), null);
    public static readonly BindableProperty CommandParameterProperty = BindableProperty.CreateAttached("CommandParameter", typeof(object), typeof(BFLongPressEffect), null);

    #endregion

    #region "CONSTRUCTOR"

    /// <summary>
    /// This ID must match the group and name under which a platform effect is exported, or Xamarin
    /// Forms resolves no platform behaviour for it.
    /// </summary>
    public BFLongPressEffect() : base("WelsaRo.BFLongPressEffect")
    {
    }

    #endregion

    #region "GET AND SET PROPERTIES"

    public static ICommand GetCommand(BindableObject view)
    {
        return (ICommand)view.GetValue(CommandProperty);
    }

    public static void SetCommand(BindableObject view, ICommand value)
    {
        view.SetValue(CommandProperty, value);
    }

    public static object GetCommandParameter(BindableObject view)
    {
        return view.GetValue(CommandParameterProperty);
    }

    public static void SetCommandParameter(BindableObject view, object value)
    {
        view.SetValue(CommandParameterProperty, value);
    }

    #endregion
}
