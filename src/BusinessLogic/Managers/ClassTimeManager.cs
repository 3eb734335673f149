/*
 * Stores and reads ClassTime rows in an OLE DB database through the connection of a private
 * AppDbContext. Every method follows the same shape: it opens Connection_to_DB only if its State
 * reads Closed, runs one parameterised command (two for the update), and calls CloseConnection in
 * a finally block, so the connection is closed again before each method returns. Failures never
 * escape. Writes turn an exception into false, and reads turn it into null or into an empty or
 * partly filled list; some also write the message to the console. The update is a delete followed
 * by a re-insert of the same Id inside one transaction, so the row keeps its Id.
 */
using PhysicsIxbelia.Data;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    internal class ClassTimeManager
    {
        /// <summary>
        /// Each manager creates its own context, so two ClassTimeManager instances never share this
        /// object; every method below opens and closes its connection around a single operation.
        /// </summary>
        private readonly AppDbContext _appDbContext;

        public ClassTimeManager()
        {
            _appDbContext = new AppDbContext();
        }

        /// <summary>
        /// Inserts the four time fields without an Id column, and the new Id is not read back, so
        /// classTime.Id stays as it was. Returns true once the insert runs without an exception,
        /// whatever the affected count.
        /// </summary>
        public bool AddClassTime(ClassTime classTime)
        {
            const string query = "INSERT INTO ClassTime (Start_lesson, End_lesson, Day_week, Even_numbered_week) " +
                "VALUES (?, ?, ?, ?)";

            try
            {
                // The State check skips OpenConnection when the connection is already open; the
                // finally block closes it in every case.
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // OleDbCommand binds parameters by position, not by name, so these four Add
                    // calls must stay in the order of the column list and ? marks in the query;
                    // the names given here have no effect on binding.
                    command.Parameters.Add(new OleDbParameter("Start_lesson", classTime.StartLesson));
                    command.Parameters.Add(new OleDbParameter("End_lesson", classTime.EndLesson));
                    command.Parameters.Add(new OleDbParameter("Day_week", classTime.DayWeek));
                    command.Parameters.Add(new OleDbParameter("Even_numbered_week", classTime.EvenNumberedWeek));

                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                // The exception stops here, so callers learn of the failure only through the false
                // result; the message goes to the console.
                Console.WriteLine("Ошибка при вставке данных: " + ex.Message);
                return false;
            }
            finally
            {
                // Runs after both the true and the false return, so the connection opened above is
                // closed either way.
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// Replaces the row with classTime.Id by deleting it and inserting the new values under the
        /// same Id. Returns false when no row has that Id, when either command throws, or when the
        /// insert reports zero rows.
        /// </summary>
        public bool UpdateClassTime(ClassTime classTime)
        {
            const string deleteQuery = "DELETE FROM ClassTime WHERE Id = ?";
            // Unlike AddClassTime, this insert names the Id column, so the re-created row keeps
            // the caller's Id and Schedule rows that store it as ClassTimeId still match it.
            const string insertQuery = "INSERT INTO ClassTime (Id, Start_lesson, End_lesson, Day_week, Even_numbered_week) " +
                                       "VALUES (?, ?, ?, ?, ?)";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                // The two commands share a transaction. If the insert fails after the delete has
                // succeeded, disposing the transaction without Commit brings the row back.
                using (var transaction = _appDbContext.Connection_to_DB.BeginTransaction())
                using (var deleteCommand = new OleDbCommand(deleteQuery, _appDbContext.Connection_to_DB, transaction))
                {
                    deleteCommand.Parameters.Add(new OleDbParameter("Id", classTime.Id));
                    int rowsAffected = deleteCommand.ExecuteNonQuery();
                    // A count of zero means no row had this Id. The method then returns false
                    // without inserting, and the uncommitted transaction holds no change to undo.
                    if (rowsAffected > 0)
                    {
                        using (var insertCommand = new OleDbCommand(insertQuery, _appDbContext.Connection_to_DB, transaction))
                        {
                            insertCommand.Parameters.Add(new OleDbParameter("Id", classTime.Id));
                            insertCommand.Parameters.Add(new OleDbParameter("Start_lesson", classTime.StartLesson));
                            insertCommand.Parameters.Add(new OleDbParameter("End_lesson", classTime.EndLesson));
                            insertCommand.Parameters.Add(new OleDbParameter("Day_week", classTime.DayWeek));
                            insertCommand.Parameters.Add(new OleDbParameter("Even_numbered_week", classTime.EvenNumberedWeek));

                            int insertRowsAffected = insertCommand.ExecuteNonQuery();
                            // Here the delete and the insert become permanent together; the return
                            // value then reports whether the insert wrote at least one row.
                            transaction.Commit();
                            return insertRowsAffected > 0;
                        }
                    }
                    return false;
                }
            }
            catch (Exception)
            {
                // Unlike the add, this catch writes nothing to the console, so an exception from
                // either command shows up only as false.
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }


        /// <summary>
        /// Returns true whenever the delete runs without an exception, including when no row had
        /// this id, so true does not mean that a row was removed.
        /// </summary>
        public bool DeleteClassTime(int id)
        {
            const string query = "DELETE FROM ClassTime WHERE Id = ?";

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
            catch (Exception)
            {
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// Removes every ClassTime row in one statement with no WHERE clause; true means only that
        /// the statement ran, even on a table that was already empty.
        /// </summary>
        public bool DeleteAllClassTimes()
        {
            const string query = "DELETE FROM ClassTime";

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
            catch (Exception)
            {
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// Returns null when no row matches the id or when any error occurs, and writes the error to
        /// the console as the other reads do.
        /// </summary>
        public ClassTime GetClassTimeById(int id)
        {
            ClassTime classTime = null;
            // The placeholder is written as @Id here, while the writes use ?. Only one parameter
            // is added, so positional binding still fills it with id.
            const string query = "SELECT Id, Start_lesson, End_lesson, Day_week, Even_numbered_week FROM ClassTime WHERE Id = @Id";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.AddWithValue("@Id", id);

                    using (var reader = command.ExecuteReader())
                    {
                        // Only the first row is read, and any further matches are ignored.
                        if (reader.Read())
                        {
                            // The start and end times go through ToString and DateTime.Parse,
                            // which uses the current culture. A DBNull time becomes an empty
                            // string and makes Parse throw, and Convert.ToInt32 or
                            // Convert.ToBoolean on DBNull also throw, so such a row gives null
                            // rather than a partly filled object.
                            classTime = new ClassTime
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                StartLesson = DateTime.Parse(reader["Start_lesson"].ToString()),
                                EndLesson = DateTime.Parse(reader["End_lesson"].ToString()),
                                DayWeek = Convert.ToInt32(reader["Day_week"]),
                                EvenNumberedWeek = Convert.ToBoolean(reader["Even_numbered_week"])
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

            return classTime;
        }

        /// <summary>
        /// Returns all rows ordered by Id. After an exception the list is still returned, holding
        /// the rows read before the failure: with three rows and an unparsable time in the third,
        /// the caller gets the first two.
        /// </summary>
        public List<ClassTime> GetAllClassTimes()
        {
            List<ClassTime> classTimes = new List<ClassTime>();
            const string query = "SELECT Id, Start_lesson, End_lesson, Day_week, Even_numbered_week FROM ClassTime ORDER BY Id";
            // The command is built before the connection is opened. Constructing an OleDbCommand
            // does not need an open connection; only ExecuteReader does.
            using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
            {
                try
                {
                    if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                    {
                        _appDbContext.OpenConnection();
                    }
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ClassTime classTime = new ClassTime
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                StartLesson = DateTime.Parse(reader["Start_lesson"].ToString()),
                                EndLesson = DateTime.Parse(reader["End_lesson"].ToString()),
                                DayWeek = Convert.ToInt32(reader["Day_week"]),
                                EvenNumberedWeek = Convert.ToBoolean  (reader["Even_numbered_week"])
                            };
                            classTimes.Add(classTime);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Ошибка при извлечении данных: " + ex.Message);
                }
                finally
                {
                    // Unlike the other methods, this one calls CloseConnection only when the State
                    // reads Open, so if OpenConnection failed and left the connection in another
                    // state, the close is skipped.
                    if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Open)
                    {
                        _appDbContext.CloseConnection();
                    }
                }
            }
            return classTimes;
        }
    }
}
