/*
 * Passes the name "individual_trainings" to ManagerBase and adds no lookups.
 */
using UnityEngine;
using DataBase;
using isddb;

public class IndividualTrainingDataManager : ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>
{
    public IndividualTrainingDataManager() : base("individual_trainings") {
    }
}
