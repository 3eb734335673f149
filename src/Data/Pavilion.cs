/*
 * Holds a room record: a building marking and an auditorium string.
 */
namespace PhysicsIxbelia.Data
{
    public class Pavilion
    {
        public int Id { get; set; }
        public string Marking { get; set; }
        public string Auditorium { get; set; }
    }
}
