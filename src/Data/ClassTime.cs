/*
 * Holds one lesson slot: start and end times, a day-of-week number and a week-parity flag.
 */
using System;

namespace PhysicsIxbelia.Data
{
    public class ClassTime
    {
        public int Id { get; set; }
        public DateTime StartLesson { get; set; }
        public DateTime EndLesson { get; set; }
        public int DayWeek { get; set; }
        public bool EvenNumberedWeek { get; set; }
    }
}
