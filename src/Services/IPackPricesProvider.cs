/*
 * Exposes the prices of an unlimited pack and a one-year pack as doubles.
 */
namespace Common.Services {
	public interface IPackPricesProvider
	{
		double GetUnlimitedPrice();
		double GetOneYearPrice();
	}
}
