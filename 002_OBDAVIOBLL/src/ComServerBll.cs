/*
 * Forwards each server-record operation (existence check, add, update, delete, filtered list)
 * unchanged to one ComServerDal instance held for the object's lifetime; no checks are added here,
 * so results and exceptions come straight from that data layer.
 */
using System.Data;
using System.Data.SqlClient;
using OBDAVIO.Dal;
using OBDAVIO.Models;
namespace OBDAVIO.BLL
{
    public class ComServerBll
    {

        private readonly OBDAVIO.Dal.ComServerDal dal = new OBDAVIO.Dal.ComServerDal();
        public ComServerBll()
        { }
        
        public bool Exists(decimal ServerID)
        {
            return dal.Exists(ServerID);
        }
        public bool Add(OBDAVIO.Models.ComServerModel model)
        {
            return dal.Add(model);
        }
        public bool Update(OBDAVIO.Models.ComServerModel model)
        {
            return dal.Update(model);
        }
        public bool Delete(decimal ServerID)
        {
            return dal.Delete(ServerID);
        }
     
        /// <summary>
        /// strWhere reaches the data layer exactly as given, so any filtering or escaping of it
        /// depends on ComServerDal.
        /// </summary>
        public DataSet GetList(string strWhere)
        {
            return dal.GetList(strWhere);
        }
   }
}
