/*
 * Stores and reads Schedule rows, which link a teacher, a subject, a group, a class time and a
 * pavilion by their Ids. Writes take the Id of each linked object, so all five must be set before
 * a save. Reads go the other way: each stored Id is handed to the lookup of the matching manager,
 * which runs on that manager's own context while this reader is still open. Every method opens
 * Connection_to_DB only when its State reads Closed, closes it in a finally block, and logs any
 * exception to the console, returning false, null or the list built so far.
 */
using PhysicsIxbelia.Data;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    internal class ScheduleManager
    {
        /// <summary>
        /// Used only for the Schedule table itself; the linked objects are read through separate
        /// manager instances, each with its own context.
        /// </summary>
        private readonly AppDbContext _appDbContext;

        public ScheduleManager()
        {
            _appDbContext = new AppDbContext();
        }

        /// <summary>
        /// The new row's Id is not read back, so schedule.Id stays as it was.
        /// </summary>
        public bool AddSchedule(Schedule schedule)
        {
            const string query = "INSERT INTO Schedule (TeacherId, SubjectId, GroupId, ClassTimeId, PavilionId) " +
                                 "VALUES (?, ?, ?, ?, ?)";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // OleDb binds by position, so these five Adds must keep the column order of
                    // the query. A null Teacher, Subject, Group, ClassTime or Pavilion throws
                    // NullReferenceException while the parameters are built, before
                    // ExecuteNonQuery runs, so nothing is written and the method logs the error
                    // and returns false.
                    command.Parameters.Add(new OleDbParameter("TeacherId", schedule.Teacher.Id));
                    command.Parameters.Add(new OleDbParameter("SubjectId", schedule.Subject.Id));
                    command.Parameters.Add(new OleDbParameter("GroupId", schedule.Group.Id));
                    command.Parameters.Add(new OleDbParameter("ClassTimeId", schedule.ClassTime.Id));
                    command.Parameters.Add(new OleDbParameter("PavilionId", schedule.Pavilion.Id));

                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при вставке данных: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// This is a delete plus a re-insert with the same Id, in one transaction. If the insert
        /// fails, disposing the transaction without Commit brings the schedule row back.
        /// </summary>
        public bool UpdateSchedule(Schedule schedule)
        {
            const string deleteQuery = "DELETE FROM Schedule WHERE Id = ?";
            // The Id column is listed so that the re-created row keeps schedule.Id.
            const string insertQuery = "INSERT INTO Schedule (Id, TeacherId, SubjectId, GroupId, ClassTimeId, PavilionId) " +
                                       "VALUES (?, ?, ?, ?, ?, ?)";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var transaction = _appDbContext.Connection_to_DB.BeginTransaction())
                using (var deleteCommand = new OleDbCommand(deleteQuery, _appDbContext.Connection_to_DB, transaction))
                {
                    deleteCommand.Parameters.Add(new OleDbParameter("Id", schedule.Id));
                    int rowsAffected = deleteCommand.ExecuteNonQuery();
                    // Zero deleted rows means no schedule has this Id; the method then returns
                    // false and inserts nothing.
                    if (rowsAffected > 0)
                    {
                        using (var insertCommand = new OleDbCommand(insertQuery, _appDbContext.Connection_to_DB, transaction))
                        {
                            // The same positional rule as in the add applies: Id first, then the
                            // five links in column order. A null link throws here, after the
                            // delete has run, and ends in the catch with false.
                            insertCommand.Parameters.Add(new OleDbParameter("Id", schedule.Id));
                            insertCommand.Parameters.Add(new OleDbParameter("TeacherId", schedule.Teacher.Id));
                            insertCommand.Parameters.Add(new OleDbParameter("SubjectId", schedule.Subject.Id));
                            insertCommand.Parameters.Add(new OleDbParameter("GroupId", schedule.Group.Id));
                            insertCommand.Parameters.Add(new OleDbParameter("ClassTimeId", schedule.ClassTime.Id));
                            insertCommand.Parameters.Add(new OleDbParameter("PavilionId", schedule.Pavilion.Id));

                            int insertRowsAffected = insertCommand.ExecuteNonQuery();
                            // The delete and the insert become permanent together; the result then
                            // reports whether the insert wrote a row.
                            transaction.Commit();
                            return insertRowsAffected > 0;
                        }
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при обновлении записи Schedule: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// True means the statement ran, not that a row was removed, because the affected count is
        /// ignored.
        /// </summary>
        public bool DeleteSchedule(int id)
        {
            const string query = "DELETE FROM Schedule WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("Id", id));
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при удалении данных: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// Empties the Schedule table. This statement does not touch the linked teacher, group,
        /// class-time or pavilion rows.
        /// </summary>
        public bool DeleteAllSchedules()
        {
            const string query = "DELETE FROM Schedule";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при удалении всех данных: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// Returns null when no row has this id or when this manager's own query throws. A linked
        /// lookup that finds nothing leaves null in that property instead; for Group, ClassTime and
        /// Pavilion, null is what their lookups return on a miss.
        /// </summary>
        public Schedule GetScheduleById(int id)
        {
            Schedule schedule = null;
            const string query = "SELECT Id, TeacherId, SubjectId, GroupId, ClassTimeId, PavilionId FROM Schedule WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("Id", id));

                    using (var reader = command.ExecuteReader())
                    {
                        // The five managers are created before Read, so they are built even when
                        // no row matches. Each lookup below runs on its own manager's context
                        // while this reader is still open on this manager's connection.
                        TeacherManager teacherManager = new TeacherManager();
                        SubjectManager subjectManager = new SubjectManager();
                        GroupManager groupManager = new GroupManager();
                        ClassTimeManager classTimeManager = new ClassTimeManager();
                        PavilionManager pavilionManager = new PavilionManager();
                        if (reader.Read())
                        {
                            // GetInt32 requires each Id column to be an integer. A DBNull link Id
                            // throws, and the whole schedule comes back as null.
                            schedule = new Schedule
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                Teacher = teacherManager.GetTeacherById(reader.GetInt32(reader.GetOrdinal("TeacherId"))),
                                Subject = subjectManager.GetSubjectById(reader.GetInt32(reader.GetOrdinal("SubjectId"))),
                                Group = groupManager.GetGroupById(reader.GetInt32(reader.GetOrdinal("GroupId"))),
                                ClassTime = classTimeManager.GetClassTimeById(reader.GetInt32(reader.GetOrdinal("ClassTimeId"))),
                                Pavilion = pavilionManager.GetPavilionById(reader.GetInt32(reader.GetOrdinal("PavilionId")))
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при получении данных: " + ex.Message);
            }
            finally
            {
                _appDbContext.CloseConnection();
            }

            return schedule;
        }

        /// <summary>
        /// Returns all schedules ordered by Id, each with its five linked objects loaded. Every row
        /// costs five lookup calls on top of this query, so 10 schedule rows lead to 50 lookups. On
        /// an exception the list read so far is returned.
        /// </summary>
        public List<Schedule> GetAllScheduleList()
        {
            List<Schedule> scheduleList = new List<Schedule>();
            const string query = "SELECT Id, TeacherId, SubjectId, GroupId, ClassTimeId, PavilionId FROM Schedule ORDER BY Id";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        // The managers are created once and reused for every row, not once per
                        // row.
                        TeacherManager teacherManager = new TeacherManager();
                        SubjectManager subjectManager = new SubjectManager();
                        GroupManager groupManager = new GroupManager();
                        ClassTimeManager classTimeManager = new ClassTimeManager();
                        PavilionManager pavilionManager = new PavilionManager();
                        while (reader.Read())
                        {
                            Schedule schedule = new Schedule
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                Teacher = teacherManager.GetTeacherById(reader.GetInt32(reader.GetOrdinal("TeacherId"))),
                                Subject = subjectManager.GetSubjectById(reader.GetInt32(reader.GetOrdinal("SubjectId"))),
                                Group = groupManager.GetGroupById(reader.GetInt32(reader.GetOrdinal("GroupId"))),
                                ClassTime = classTimeManager.GetClassTimeById(reader.GetInt32(reader.GetOrdinal("ClassTimeId"))),
                                Pavilion = pavilionManager.GetPavilionById(reader.GetInt32(reader.GetOrdinal("PavilionId")))
                            };
                            scheduleList.Add(schedule);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при получении данных: " + ex.Message);
            }
            finally
            {
                _appDbContext.CloseConnection();
            }

            return scheduleList;
        }
    }
}
