/*
 * Builds one word controller per word, giving the subversion factory to a random set of up to
 * subversionCount words and the default factory to the rest. Both public overloads reduce their
 * input to a count plus an index-to-(model, view) lookup and share one private builder. That
 * builder shuffles indices to pick the subverted words, then shuffles the finished array again.
 */
using System;
using Chinchillada.Foundation;
using UnityEngine;

namespace Forgotten
{
    [Serializable]
    public class Strategy<TWordStrategy>
    {
        [SerializeField] private int subversionCount = 1;

        [SerializeField] private IWordControllerFactory<TWordStrategy> defaultStrategy;

        [SerializeField] private IWordControllerFactory<TWordStrategy> subversionStrategy;

        /// <summary>
        /// views is read with the same index as models, so it must be at least as long.
        /// </summary>
        public TWordStrategy[] Construct(WordModel[] models, WordView[] views)
        {
            var count = models.Length;
            return Construct(count, index =>
                {
                    var model = models[index];
                    var view = views[index];
                    return (model, view);
                }
            );
        }

        public TWordStrategy[] Construct(IStage1WordController[] stage1Controllers)
        {
            var count = stage1Controllers.Length;
            return Construct(count, index =>
                {
                    var controller = stage1Controllers[index];
                    return (controller.Model, controller.View);
                }
            );
        }

        /// <summary>
        /// Example: count 5, subversionCount 1, indices shuffle to [3,0,4,1,2]; word 3 gets the
        /// subversion factory and the rest get the default, each stored at its own index before the
        /// final shuffle. Min keeps the loops inside the array when count is smaller.
        /// </summary>
        private TWordStrategy[] Construct(int count, Func<int, (WordModel, WordView)> indexer)
        {
            var subversionCount = Mathf.Min(count, this.subversionCount);
            var strategies = new TWordStrategy[count];
            var indices = strategies.GetIndices().Shuffle().ToArray();

            void ConstructStrategies(int min, int max, IWordControllerFactory<TWordStrategy> factory)
            {
                for (int j = min; j < max; j++)
                {
                    var index = indices[j];
                    var (model, view) = indexer(index);
                    strategies[index] = factory.Create(model, view);
                }
            }

            ConstructStrategies(0, subversionCount, subversionStrategy);
            ConstructStrategies(subversionCount, count, defaultStrategy);
            strategies.Shuffle();
            return strategies;
        }
    }
}
