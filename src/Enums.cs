/// <summary>
/// Tags of the pieces the player meets; their names are the tags.
/// </summary>
public enum Tag { Obstacle, Trap, PowerUp, Border }

/// <summary>
/// The player's Animator triggers.
/// </summary>
public enum Behavior { Jump, Turn, Blink, Think, Down, Drop, Maneuver, Tilt, Straight, Return, Reverse, Bounce, Hit }

/// <summary>
/// The moves the player picks at random while idling on the menu.
/// </summary>
public enum StandbyBehavior { Turn, Blink, Think, Down }

public enum MoveState { Left, Right, Idle }

/// <summary>
/// The names of the pickup objects.
/// </summary>
public enum PowerUp { Life, Slow, Teleport, Shield }

public enum ObstaclePosition { Left, Right }
