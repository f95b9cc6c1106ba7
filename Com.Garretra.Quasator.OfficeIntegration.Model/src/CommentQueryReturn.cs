/*
 * Carries axes, comment indices and comment IDs together as public fields, with no logic or
 * validation.
 */
namespace Com.Garretra.Quasator.OfficeIntegration.Model
{
    public class CommentQueryReturn
    {
        public Com.Garretra.Quasator.OfficeIntegration.Server.ODCS.SingleDimAxis[] sdas;
        public int[] commentIndices;
        public int[] commentIds;

        public CommentQueryReturn() 
        {
        }
    }
}
