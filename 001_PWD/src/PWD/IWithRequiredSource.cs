/*
 * Marks objects that name a required source by string.
 */
using UnityEngine;

namespace PWD { 
    public interface IWithRequiredSource {
        string RequiredSource { get; }
    }
}
