/// <summary>
/// Raised with the new sight size when the camera's vision changes.
/// </summary>
public delegate void OnChangeSightHandler(ushort width, ushort height);
