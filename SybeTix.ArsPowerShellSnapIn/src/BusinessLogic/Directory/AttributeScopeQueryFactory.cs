/*
 * Builds queries that return the objects referenced by one attribute of a given object. The
 * factory picks one of two implementations from the directory's server type. The client-side
 * variant reads the attribute's values itself, runs a base-scope search for each value and streams
 * the results. The ARS variant sends a single search whose criteria carry the DN and the controls,
 * and it supports only the direct search.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SybeTix.ArsPowerShellSnapIn.DirectoryAccess;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Commands.GetObject;
using SybeTix.ArsPowerShellSnapIn.BusinessLogic.Services;

namespace SybeTix.ArsPowerShellSnapIn.BusinessLogic.Directory
{
  /// <summary>
  /// Chooses the query by server type: the management service takes the attribute scope query with
  /// its controls; any other type resolves the values on the client.
  /// </summary>
  internal class AttributeScopeQueryFactory : IAttributeScopeQueryFactory
  {
    private readonly IDirectoryObjectSearcher searcher;
    private readonly IDirectorySearchConfigBuilder configBuilder;
    private readonly IMultiValueAttributeReader attributeReader;

    public AttributeScopeQueryFactory(IDirectoryObjectSearcher searcher, 
      IDirectorySearchConfigBuilder configBuilder, IMultiValueAttributeReader attributeReader)
    {
      this.searcher = searcher;
      this.configBuilder = configBuilder;
      this.attributeReader = attributeReader;
    }

    public IAttributeScopeQuery2 Create(IDirectory directory)
    {
      if (directory.ServerType == ServerType.ARS)
      {
        // The ARS query takes no attribute reader, because the attribute name is passed to the
        // search config instead of being read first.
        IAttributeScopeQuery2 asq = new ArsAttributeScopeQuery2(searcher, configBuilder);
        return asq;
      }
      else
      {
        return new AdAttributeScopeQuery2(searcher, configBuilder, attributeReader);
      }
    }
  }

  /// <summary>
  /// Resolves the attribute on the client side; neither of its methods uses the controls argument.
  /// </summary>
  internal class AdAttributeScopeQuery2 : IAttributeScopeQuery2
  {
    private readonly IDirectoryObjectSearcher searcher;
    private readonly IDirectorySearchConfigBuilder configBuilder;
    private readonly IMultiValueAttributeReader attributeReader;

    public AdAttributeScopeQuery2(IDirectoryObjectSearcher searcher, 
      IDirectorySearchConfigBuilder configBuilder, IMultiValueAttributeReader attributeReader)
    {
      this.searcher = searcher;
      this.configBuilder = configBuilder;
      this.attributeReader = attributeReader;
    }

    /// <summary>
    /// This is an iterator, so nothing is read or searched until the caller enumerates, and
    /// stopping early skips the remaining searches. Each value becomes the base of its own search:
    /// an attribute with three values causes three searches, and their results are yielded in the
    /// order of the values.
    /// </summary>
    IEnumerable<IObjectCache> IAttributeScopeQuery2.SearchDirect(IDirectorySearchConfig config, string objectDN, string attribute, IEnumerable<IControl> controls)
    {
      var values = attributeReader.ReadDirect(objectDN, attribute, config.SearchPreferences.PageSize);
      foreach (string value in values)
      {
        var sdp = configBuilder.CreateBaseSearchConfig(config, value);
        foreach (var entry in searcher.Search(sdp))
        {
          yield return entry;
        }
      }
    }

    /// <summary>
    /// Works like SearchDirect but reads the values through ReadAll; the page size comes from the
    /// caller's search preferences.
    /// </summary>
    IEnumerable<IObjectCache> IAttributeScopeQuery2.SearchAll(IDirectorySearchConfig config, string objectDN, string attribute, IEnumerable<IControl> controls)
    {
      var values = attributeReader.ReadAll(objectDN, attribute, config.SearchPreferences.PageSize);
      foreach (string value in values)
      {
        var sdp = configBuilder.CreateBaseSearchConfig(config, value);
        foreach (var entry in searcher.Search(sdp))
        {
          yield return entry;
        }
      }
    }
  }

  /// <summary>
  /// Hands the whole lookup to the server as one attribute scope search whose criteria carry the
  /// controls.
  /// </summary>
  internal class ArsAttributeScopeQuery2 : IAttributeScopeQuery2
  {
    private readonly IDirectoryObjectSearcher searcher;
    private readonly IDirectorySearchConfigBuilder configBuilder;

    public ArsAttributeScopeQuery2(IDirectoryObjectSearcher searcher, 
      IDirectorySearchConfigBuilder configBuilder)
    {
      this.searcher = searcher;
      this.configBuilder = configBuilder;
    }

    IEnumerable<IObjectCache> IAttributeScopeQuery2.SearchDirect(IDirectorySearchConfig config,
      string objectDN, string attribute, IEnumerable<IControl> controls)
    {
      // Each control appends "//Name=Value", so controls A=1 and B=2 give "//A=1//B=2". With no
      // controls the string is empty and the criteria are just the DN.
      string controlString = controls.Aggregate("", (acc, ctrl) => acc + "//" + ctrl.Name + "=" + ctrl.Value);
      string asqSearchCriteria = objectDN + controlString;
      var sdp = configBuilder.CreateAsqSearchConfig(config, asqSearchCriteria, attribute);
      // This is not an iterator: the criteria are built as soon as the method is called, and the
      // searcher's sequence is returned as is.
      return searcher.Search(sdp);
    }

    IEnumerable<IObjectCache> IAttributeScopeQuery2.SearchAll(IDirectorySearchConfig config, string objectDN,
      string attribute, IEnumerable<IControl> controls)
    {
      // This always throws, so callers must use SearchDirect when the server type is ARS.
      throw new NotSupportedException();
    }
  }
}
