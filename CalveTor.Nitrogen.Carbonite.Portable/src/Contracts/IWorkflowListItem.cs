namespace CalveTor.Nitrogen.Carbonite.Portable.Contracts
{
	// An interface used to convey info necessary for creating a group containing workflows to be 
	// displayed in a list.
	public interface IWorkflowListItem
	{
		/// <summary>
		/// Group heading under which the item is listed.
		/// </summary>
		string GroupName { get; }
		int Order { get; }
		string SortKey { get; }
	}
}
