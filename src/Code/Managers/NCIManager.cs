using System.Linq;
using Mastercam.Database;
using Mastercam.Operations;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Posts the toolpaths of the part drawing that is open, as the single-file screen posts its
    /// drawing.
    /// </summary>
    public class NCIManager : SingletonBehaviour<NCIManager>
    {
        /// <summary>
        /// Posts every operation of the open drawing (the part's saved drawing) into the material's
        /// folder. A drawing without operations posts nothing.
        /// </summary>
        public void CreateNci(Part part, string materialFolder)
        {
            OperationsManager.SelectAllOperations();
            var operations = SearchManager.GetOperations(true);
            if (operations == null || !operations.Any())
            {
                return;
            }

            OperationsManager.PostOperations(operations, materialFolder, false, true, false);
        }
    }
}
