namespace COREShared.CrossPlatforms
{
    /// <summary>
    /// What an alert button does when pressed.
    /// </summary>
    public delegate void ButtonAction();
}
