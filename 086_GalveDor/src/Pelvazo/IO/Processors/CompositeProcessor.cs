/*
 * Chains IProcessor stages so that each stage's output array becomes the next stage's input.
 * Stages run in the order they were added. An empty chain returns its input unchanged.
 */
#region Using Declarations

using System.Collections.Generic;

#endregion

namespace Pelvazo.IO.Processors
{
  public class CompositeProcessor
    : IProcessor
  {

    #region Fields

    private List<IProcessor> _processors = new List<IProcessor>();

    #endregion

    #region Public Methods

    public void Add(IProcessor processor)
    {
      _processors.Add(processor);
    }

    public byte[] Do(byte[] inputData)
    {
      foreach (var processor in _processors)
        inputData = processor.Do(inputData);
      return inputData;
    }

    #endregion
  }
}
