/*
 * Where damage comes from; EntityPiece hits use Piece.
 */
namespace VelleMex.Inventory
{
    public enum EnumDamageSource
    {
        Attack, Piece
    }
}
