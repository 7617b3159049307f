/*
 * Something with a count that CountControl shows and changes within its limits.
 */
public interface ICountable {
	int GetCount();
	void Add(int a);
	void Dec(int a);
	int GetMinCount();
	int GetMaxCount();
}
