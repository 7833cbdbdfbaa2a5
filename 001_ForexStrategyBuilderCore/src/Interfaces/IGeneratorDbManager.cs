/*
 * Stores generator records per DataId, with loading, saving and normalizing of the whole database.
 */
using ForexStrategyBuilder.Core.Entities;
using ForexStrategyBuilder.Infrastructure.Entities;

namespace ForexStrategyBuilder.Core.Interfaces
{
    public interface IGeneratorDbManager
    {
        GeneratorDbRecord GetRecord(DataId dataId);
        void SetRecord(GeneratorDbRecord dbRecord, DataId dataId);
        void LoadDataBase();
        void SaveDataBase();
        void NormalizeDataBase();
    }
}
