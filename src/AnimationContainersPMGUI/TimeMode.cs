/*
 * Two clocks an animation container can run on: real time or game time.
 */
namespace AnimationContainersPMGUI {
public enum TimeMode
{
    RealTime,
    GameTime
}
}
