/// <summary>
/// Raised with the worm that the local player now controls.
/// </summary>
public delegate void CharacterHandler(Worm worm);
