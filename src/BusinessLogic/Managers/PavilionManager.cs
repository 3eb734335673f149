/*
 * Stores and reads Pavilion rows, each a Marking and an Auditorium string under an Id, through a
 * private AppDbContext. Every method opens Connection_to_DB only when its State reads Closed, runs
 * one parameterised command and closes the connection in a finally block. Exceptions are caught
 * and written to the console. Writes then return false, GetPavilionById returns null and
 * GetAllPavilionList returns the rows read so far. Reads use typed getters, so the column types
 * must match exactly; ScheduleManager calls GetPavilionById to fill the Pavilion of a schedule.
 */
using PhysicsIxbelia.Data;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    internal class PavilionManager
    {
        /// <summary>
        /// The context is created with the instance by a field initializer rather than a
        /// constructor, and it is not shared with other managers.
        /// </summary>
        private readonly AppDbContext _appDbContext = new AppDbContext();

        public bool AddPavilion(Pavilion pavilion)
        {
            // The Id is not part of the insert and is not read back, so pavilion.Id stays as it
            // was.
            const string query = "INSERT INTO Pavilion (Marking, Auditorium) VALUES (?, ?)";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // Parameters bind by position, so Marking and Auditorium must be added in the
                    // order of the column list.
                    command.Parameters.Add(new OleDbParameter("Marking", pavilion.Marking));
                    command.Parameters.Add(new OleDbParameter("Auditorium", pavilion.Auditorium));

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
        /// Returns true only when a row with pavilion.Id was changed; zero matching rows gives
        /// false without any exception or log line.
        /// </summary>
        public bool UpdatePavilion(Pavilion pavilion)
        {
            const string query = "UPDATE Pavilion SET Marking = ?, Auditorium = ? WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // The order must follow the query: Marking, then Auditorium, then Id for the
                    // WHERE clause. OleDb ignores the parameter names.
                    command.Parameters.Add(new OleDbParameter("Marking", pavilion.Marking));
                    command.Parameters.Add(new OleDbParameter("Auditorium", pavilion.Auditorium));
                    command.Parameters.Add(new OleDbParameter("Id", pavilion.Id));

                    int rowsAffected = command.ExecuteNonQuery();
                    return rowsAffected > 0;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при обновлении записи Pavilion: " + ex.Message);
                return false;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }
        }

        /// <summary>
        /// Returns true whenever the statement runs, including when no row had this id, because the
        /// affected count is not checked.
        /// </summary>
        public bool DeletePavilion(int id)
        {
            const string query = "DELETE FROM Pavilion WHERE Id = ?";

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
        /// Removes every Pavilion row; an empty table still gives true.
        /// </summary>
        public bool DeleteAllPavilions()
        {
            const string query = "DELETE FROM Pavilion";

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

        public Pavilion GetPavilionById(int id)
        {
            Pavilion pavilion = null;
            // Unlike the group and class-time lookups, this query uses a plain ? placeholder, so
            // the parameter name does not appear in the SQL.
            const string query = "SELECT Id, Marking, Auditorium FROM Pavilion WHERE Id = ?";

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
                            // GetInt32 and GetString need the column types to be exactly Int32 and
                            // String. A DBNull Marking or Auditorium, or a numeric Auditorium
                            // column, throws, and the method logs the error and returns null.
                            pavilion = new Pavilion
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                Marking = reader.GetString(reader.GetOrdinal("Marking")),
                                Auditorium = reader.GetString(reader.GetOrdinal("Auditorium"))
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

            return pavilion;
        }

        /// <summary>
        /// Returns the rows ordered by Id. On an exception it logs the message and returns the list
        /// as filled so far, so with a bad third row the caller gets the first two and no sign of
        /// the failure beyond the console.
        /// </summary>
        public List<Pavilion> GetAllPavilionList()
        {
            List<Pavilion> pavilionList = new List<Pavilion>();
            const string query = "SELECT Id, Marking, Auditorium FROM Pavilion ORDER BY Id";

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
                            Pavilion pavilion = new Pavilion
                            {
                                Id = reader.GetInt32(reader.GetOrdinal("Id")),
                                Marking = reader.GetString(reader.GetOrdinal("Marking")),
                                Auditorium = reader.GetString(reader.GetOrdinal("Auditorium"))
                            };
                            pavilionList.Add(pavilion);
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

            return pavilionList;
        }
    }
}
