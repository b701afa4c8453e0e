namespace Components.UI.Switcher
{
}
