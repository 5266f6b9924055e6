/*
 * Declares covariant factory contracts: one returns a single experiment for a variant type, the
 * other a sequence of experiments.
 */
using System.Collections.Generic;

namespace Common.Experiments.Tools
{
	public interface IExperimentFactory<out TVariant>
	{
		Toggling.Experiments.IExperiment<TVariant> GetExperiment();
	}

	public interface IExperimentsFactory<out T>
	{
		IEnumerable<T> GetExperiments();
	}
}
