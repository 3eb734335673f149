/*
 * Holds a study group's record id and its group number.
 */
namespace PhysicsIxbelia.Data
{
    public class Group
    {
        public int Id { get; set; }
        public int Number { get; set; }

    }
}
