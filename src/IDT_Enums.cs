/// <summary>
/// Global enumerations which prevents circular dependencies.
/// </summary>
public class IDT_Enums {

  /// <summary>
  /// Axes of the world-space.
  /// </summary>
  public enum EWorldAxes {
    /// <summary>
    /// Values are explicit so serialized fields and stored integers keep their meaning if members
    /// are reordered.
    /// </summary>
    X_PLUS = 0,
    X_MINUS = 1,
    Y_PLUS = 2,
    Y_MINUS = 3,
    Z_PLUS = 4,
    Z_MINUS = 5,
  }

  /// <summary>
  /// Planes of the world-space.
  /// </summary>
  public enum EWorldPlanes {
    XY = 0,
    XZ = 1,
    YZ = 2,
  }

  public enum ERNSMapping {
    CONTINUOUS = 0,
    SECTIONS = 1,
  }

  /// <summary>
  /// State of the rider.
  /// </summary>
  public enum ERNSRiderState {
    PLAYING = 0,
    PAUSED = 1,
    STOPPED = 2,
  }

  /// <summary>
  /// Channels a mesh part can be shifted in.
  /// </summary>
  public enum EShiftChannels {
    TEXTURE = 0,
    UV = 1,
  }

  /// <summary>
  /// Type of notes.
  /// </summary>
  public enum ENoteType {
    /// <summary>
    /// NONE is 0, the value of an unset field.
    /// </summary>
    NONE = 0,
    INFO = 1,
    WARNING = 2,
    ERROR = 3,
  }



  /// <summary>
  /// Mesh part transform anchoring.
  /// </summary>
  public enum EMeshAnchor {
    /// <summary>
    /// CENTER is 0, so an unset anchor means centred.
    /// </summary>
    CENTER = 0,
    TOP_LEFT = 1,
    TOP_MIDDLE = 2,
    TOP_RIGHT = 3,
    MIDDLE_LEFT = 4,
    MIDDLE_RIGHT = 5,
    BOTTOM_LEFT = 6,
    BOTTOM_MIDDLE = 7,
    BOTTOM_RIGHT = 8,
  }
}
