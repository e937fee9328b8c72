/*
 * The game's states, announced by GameplayController.onSatateChanged.
 */
public enum states
{
    MENU,
    PLAY,
    DEATH
}
