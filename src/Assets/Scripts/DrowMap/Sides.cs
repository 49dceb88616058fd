namespace DollWar_EastFront
{
    public enum Sides
    {
        Forward,
        Back,
        Left,
        Right
    }
}
namespace DollWar_EastFront
{
    public enum CellStatus
    {
        Empty,
        Player,
        Hidden,
        Box,
        Mishka,
        Teleport,
        Suit,
        Enemy
    }
}
