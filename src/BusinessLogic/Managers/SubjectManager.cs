/*
 * Reads and writes Subject rows through OleDb commands whose ? markers are filled by position.
 * Each method opens the context's connection if it is closed, runs one command, and closes the
 * connection in finally, so no call leaves it open for the next. Failures are caught and written
 * to the console, and callers see only false, null or a possibly partial list, never an exception.
 */
using PhysicsIxbelia.Data;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    /// <summary>
    /// Data access for the Subject table. Name and Type are bracketed because both are reserved
    /// words in the Access SQL dialect.
    /// </summary>
    internal class SubjectManager
    {
        /// <summary>
        /// Owned by this manager and reused by every method, each of which opens and closes its
        /// connection.
        /// </summary>
        private readonly AppDbContext _appDbContext;

        /// <summary>
        /// The context is created here, so each new SubjectManager has its own connection object.
        /// </summary>
        public SubjectManager()
        {
            _appDbContext = new AppDbContext();
        }

        public bool AddSubject(Subject subject)
        {
            const string query = "INSERT INTO Subject ([Name], [Type]) VALUES (?, ?)";

            try
            {
                // Open runs only on a closed connection; the finally block closes it again either
                // way.
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // OleDb binds parameters by position, not by name, so they must be added in
                    // the order of the ? markers: Name, then Type.
                    command.Parameters.Add(new OleDbParameter("Name", subject.Name));
                    command.Parameters.Add(new OleDbParameter("Type", subject.Type));

                    // The affected-row count is ignored: a successful insert returns true, and
                    // only an exception gives false.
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
                // Runs on both the success and the failure path, after the return value has been
                // fixed.
                _appDbContext.CloseConnection();
            }
        }

        public bool UpdateSubject(Subject subject)
        {
            const string query = "UPDATE Subject SET [Name] = ?, [Type] = ? WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("Name", subject.Name));
                    command.Parameters.Add(new OleDbParameter("Type", subject.Type));
                    // Id comes last because its ? is last, in the WHERE clause; adding it earlier
                    // would shift every value into the wrong marker.
                    command.Parameters.Add(new OleDbParameter("Id", subject.Id));

                    int rowsAffected = command.ExecuteNonQuery();
                    // An Id that no row has matches zero rows and returns false, as the tests
                    // expect for Id 42.
                    return rowsAffected > 0;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при обновлении записи Subject: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        public bool DeleteSubject(int id)
        {
            const string query = "DELETE FROM Subject WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("Id", id));
                    // Unlike the update, the count is not checked, so deleting a missing Id still
                    // returns true.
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
        /// Returns null if no row is found or on error.
        /// </summary>
        public Subject GetSubjectById(int id)
        {
            Subject subject = null;
            const string query = "SELECT Id, [Name], [Type] FROM Subject WHERE Id = ?";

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
                        // Only the first row is read; with no match, subject stays null.
                        if (reader.Read())
                        {
                            // Columns are found by name with GetOrdinal, so the SELECT order can
                            // change freely; a NULL Name or Type makes the typed getter throw into
                            // the catch, and the method then returns null.
                            subject = new Subject
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                Name = reader.GetString(reader.GetOrdinal("Name")),
                                Type = reader.GetInt32(reader.GetOrdinal("Type"))
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, and the method still reaches the return below.
                Console.WriteLine("Ошибка при получении данных: " + ex.Message);
            }
            finally
            {
                _appDbContext.CloseConnection();
            }

            return subject;
        }

        /// <summary>
        /// On error it returns the rows read before the failure, possibly none, and never null.
        /// </summary>
        public List<Subject> GetAllSubjectList()
        {
            List<Subject> subjectList = new List<Subject>();
            // ORDER BY Id returns rows in insertion order when Ids grow with each insert, which
            // the tests rely on when they index Subjects[0].
            const string query = "SELECT Id, [Name], [Type] FROM Subject ORDER BY Id";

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
                        while (reader.Read())
                        {
                            Subject subject = new Subject
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                Name = reader.GetString(reader.GetOrdinal("Name")),
                                Type = reader.GetInt32(reader.GetOrdinal("Type"))
                            };
                            // Rows are added one by one, so an exception midway keeps the rows
                            // already read.
                            subjectList.Add(subject);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при получении всех данных: " + ex.Message);
            }
            finally
            {
                _appDbContext.CloseConnection();
            }

            return subjectList;
        }
    }
}
