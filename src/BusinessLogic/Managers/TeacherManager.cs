/*
 * Stores and loads each teacher's first name, last name and patronymic through OleDb commands
 * whose ? markers are filled by position. Every method follows the same sequence: open the
 * context's connection if it is closed, run one command, then close it in finally. Exceptions
 * never escape; they are printed and turned into false, null or the list read so far. Lists come
 * back ordered by Id.
 */
using PhysicsIxbelia.Data;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    /// <summary>
    /// Data access for the Teacher table, where each row holds the three parts of a teacher's
    /// name as strings.
    /// </summary>
    internal class TeacherManager
    {
        /// <summary>
        /// Created once per manager and used by all five methods for their connection.
        /// </summary>
        private readonly AppDbContext _appDbContext;

        public TeacherManager()
        {
            _appDbContext = new AppDbContext();
        }

        public bool AddTeacher(Teacher teacher)
        {
            const string query = "INSERT INTO Teacher (First_name, Last_name, Patronymic) VALUES (?, ?, ?)";

            try
            {
                // Open runs only on a closed connection; finally closes it whether or not this
                // call opened it.
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // The three parameters follow the column list of the INSERT, because OleDb
                    // ignores their names and binds them in order; swapping two Add calls would
                    // store the last name as the first name.
                    command.Parameters.Add(new OleDbParameter("First_name", teacher.First_name));
                    command.Parameters.Add(new OleDbParameter("Last_name", teacher.Last_name));
                    command.Parameters.Add(new OleDbParameter("Patronymic", teacher.Patronymic));

                    // A successful insert returns true without checking how many rows changed.
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при вставке данных: " + ex.Message);
                // Any failure, including a missing Teacher table, ends here as false.
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        public bool UpdateTeacher(Teacher teacher)
        {
            const string query = "UPDATE Teacher SET First_name = ?, Last_name = ?, Patronymic = ? WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("First_name", teacher.First_name));
                    command.Parameters.Add(new OleDbParameter("Last_name", teacher.Last_name));
                    command.Parameters.Add(new OleDbParameter("Patronymic", teacher.Patronymic));
                    // Id is added last to fill the WHERE marker; the three name parameters fill
                    // the SET markers before it.
                    command.Parameters.Add(new OleDbParameter("Id", teacher.Id));

                    int rowsAffected = command.ExecuteNonQuery();
                    // Zero rows means no teacher has that Id, so the update reports false rather
                    // than success.
                    return rowsAffected > 0;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при обновлении записи Teacher: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        public bool DeleteTeacher(int id)
        {
            const string query = "DELETE FROM Teacher WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("Id", id));
                    // Because the count is not checked, deleting a missing Id still reports true.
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
        public Teacher GetTeacherById(int id)
        {
            Teacher teacher = null;
            // The reader is read at most once, so only the first matching row is used.
            const string query = "SELECT Id, First_name, Last_name, Patronymic FROM Teacher WHERE Id = ?";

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
                        if (reader.Read())
                        {
                            // Columns are looked up by name, so the column order in the SELECT
                            // does not matter; a NULL name part makes GetString throw, and the
                            // method then returns null.
                            teacher = new Teacher
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                First_name = reader.GetString(reader.GetOrdinal("First_name")),
                                Last_name = reader.GetString(reader.GetOrdinal("Last_name")),
                                Patronymic = reader.GetString(reader.GetOrdinal("Patronymic"))
                            };
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is only logged, and the method falls through to return teacher.
                Console.WriteLine("Ошибка при получении данных: " + ex.Message);
            }
            finally
            {
                // Runs after the using blocks have disposed the reader and the command.
                _appDbContext.CloseConnection();
            }

            return teacher;
        }

        /// <summary>
        /// On error it returns the rows read before the failure, possibly none, and never null.
        /// </summary>
        public List<Teacher> GetAllTeacherList()
        {
            List<Teacher> teacherList = new List<Teacher>();
            // Ordering by Id makes index 0 the earliest-added teacher when Ids grow with each
            // insert, as the tests assume.
            const string query = "SELECT Id, First_name, Last_name, Patronymic FROM Teacher ORDER BY Id";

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
                            Teacher teacher = new Teacher
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                First_name = reader.GetString(reader.GetOrdinal("First_name")),
                                Last_name = reader.GetString(reader.GetOrdinal("Last_name")),
                                Patronymic = reader.GetString(reader.GetOrdinal("Patronymic"))
                            };
                            // Each row is added as soon as it is read, so a failure on a later row
                            // keeps the earlier ones.
                            teacherList.Add(teacher);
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

            // Never null, because the list is created before the try.
            return teacherList;
        }
    }
}
