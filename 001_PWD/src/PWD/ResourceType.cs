namespace PWD
{
	public static class ResourceType
	{
		public const ResourceTypes ResearchPoints = ResourceTypes.Crystals;
	}
}
