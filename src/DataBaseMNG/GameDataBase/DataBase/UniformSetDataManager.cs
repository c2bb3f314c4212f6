/*
 * Defines the data manager for UniformSetData records, passing the name "uniform_sets" to the
 * ManagerBase constructor.
 */
using System.Collections. Generic;
using DataBase;

public class UniformSetDataManager : ManagerBase<UniformSetDataManager, UniformSetData> {
    public UniformSetDataManager() : base("uniform_sets") {
    }
}
