/*
 * Holds a teacher's name parts; FullName puts the surname first, so L, F and P give "L F P".
 */
namespace PhysicsIxbelia.Data
{
    public class Teacher
    {
        public int Id { get; set; }
        public string First_name { get; set; }
        public string Last_name {  get; set; }
        public string Patronymic {  get; set; }
        public string FullName => Last_name + " " + First_name + " " + Patronymic;
    }
}
