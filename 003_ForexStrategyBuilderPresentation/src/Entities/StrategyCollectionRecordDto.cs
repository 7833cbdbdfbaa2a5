/*
 * A value type pairing a collection identifier with its strategy count; the constructor chains to
 * this() so every auto-property is assigned before the body sets them.
 */
namespace ForexStrategyBuilder.Presentation.Entities
{
  public struct StrategyCollectionRecordDto
  {
    public StrategyCollectionRecordDto(string collectionId, int strategiesInCollection)
      : this()
    {
      CollectionId = collectionId;
      StrategiesInCollection = strategiesInCollection;
    }

    public string CollectionId { get; set; }
    public int StrategiesInCollection { get; set; }
  }
}
