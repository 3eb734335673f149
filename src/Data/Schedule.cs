/*
 * One timetable entry that ties a teacher, subject, group, time slot and room together; each part
 * starts as an empty object, so it is null only when null is assigned.
 */
namespace PhysicsIxbelia.Data
{
    public class Schedule
    {
        public int Id { get; set; }
        public Teacher Teacher { get; set; } = new Teacher();
        public Subject Subject { get; set; } = new Subject();
        public Group Group { get; set; } = new Group();
        public ClassTime ClassTime { get; set; } = new ClassTime();
        public Pavilion Pavilion { get; set; } = new Pavilion();
        public string FormattedClassTime
        {
            get
            {
                if (ClassTime == null)
                    return "";

                // HH is 24-hour, so 14:00 and 15:30 give "14:00 - 15:30".
                return $"{ClassTime.StartLesson:HH:mm} - {ClassTime.EndLesson:HH:mm}";
            }
        }

    }
}
