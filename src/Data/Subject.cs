/*
 * Holds a subject's record id, its name and an integer type code.
 */
using System;

namespace PhysicsIxbelia.Data
{
    public class Subject
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
    }
}
