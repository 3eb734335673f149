/*
 * Stores and reads the Group table, whose rows hold only an Id and a Number, through a private
 * AppDbContext connection. Each method opens Connection_to_DB only when its State reads Closed,
 * runs one parameterised command and closes the connection in a finally block. Exceptions never
 * escape: writes return false, GetGroupById returns null, and GetAllGroupList returns null instead
 * of a list. ScheduleManager calls GetGroupById to fill the Group of a schedule.
 */
using PhysicsIxbelia.Data;
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace PhysicsIxbelia.BusinessLogic.Managers
{
    internal class GroupManager
    {
        /// <summary>
        /// This context belongs to this manager alone, and every method opens and closes its
        /// connection around one command.
        /// </summary>
        private readonly AppDbContext _appDbContext;

        public GroupManager()
        {
            _appDbContext = new AppDbContext();
        }

        public bool AddGroup(Group group)
        {
            // Group is bracketed because GROUP is an SQL keyword, and without the brackets the
            // statement would not parse.
            const string query = "INSERT INTO [Group] ([Number]) VALUES (?)";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // Only Number is supplied. The new row's Id is not read back, so group.Id
                    // stays as it was.
                    command.Parameters.Add(new OleDbParameter("Number", group.Number));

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
        /// Changes Number in place and keeps the Id. Returns true only when a row with group.Id was
        /// changed, and false when none matches or the command throws; that catch does not log.
        /// </summary>
        public bool UpdateGroup(Group group)
        {
            const string query = "UPDATE [Group] SET [Number] = ? WHERE [Id] = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // OleDb binds the ? marks by position, so Number must be added before Id to
                    // follow the SET ... WHERE order. Swapped, the Id would be written into Number
                    // and the row would be looked up by the number.
                    command.Parameters.Add(new OleDbParameter("Number", group.Number));
                    command.Parameters.Add(new OleDbParameter("Id", group.Id));

                    int rowsAffected = command.ExecuteNonQuery();
                    return rowsAffected > 0;
                }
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
        /// Returns true even when no row matched the id.
        /// </summary>
        public bool DeleteGroup(int id)
        {
            const string query = "DELETE FROM [Group] WHERE Id = ?";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    command.Parameters.Add(new OleDbParameter("Id", id));
                    // The affected count is thrown away, which is why a missing id still gives
                    // true.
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
        /// Empties the table in one statement; true means only that the statement ran, even if
        /// there was nothing to delete.
        /// </summary>
        public bool DeleteAllGroups()
        {
            const string query = "DELETE FROM [Group]";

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
        /// Returns null when no row has this Id and also when the query throws. That catch returns
        /// null without logging, and the finally block still closes the connection.
        /// </summary>
        public Group GetGroupById(int Id)
        {
            Group group = null;
            const string query = "SELECT Id, Number FROM [Group] WHERE Id = @Id";

            try
            {
                if (_appDbContext.Connection_to_DB.State == System.Data.ConnectionState.Closed)
                {
                    _appDbContext.OpenConnection();
                }
                using (var command = new OleDbCommand(query, _appDbContext.Connection_to_DB))
                {
                    // The placeholder is written as @Id in the query. With a single parameter,
                    // positional binding fills it with Id.
                    command.Parameters.AddWithValue("@Id", Id);

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Convert.ToInt32 throws on a DBNull Number, so such a row ends in the
                            // catch and gives null.
                            group = new Group
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Number = Convert.ToInt32(reader["Number"]),
                            };
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }

            return group;
        }

        /// <summary>
        /// Returns the groups ordered by Id, or an empty list when the table is empty. On any
        /// exception it returns null and drops the rows already read, so callers must check for
        /// null, not only for an empty list.
        /// </summary>
        public List<Group> GetAllGroupList()
        {
            List<Group> groups = new List<Group>();
            const string query = "SELECT Id, Number  FROM [Group] ORDER BY Id";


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
                            Group group = new Group
                            {
                                Id = Convert.ToInt32(reader["Id"]),
                                Number = Convert.ToInt32(reader["Number"])
                            };
                            groups.Add(group);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Ошибка при извлечении данных: " + ex.Message);
                return null;
            }
            finally
            {
                _appDbContext.CloseConnection();
            }

            return groups;
        }
    }
}
