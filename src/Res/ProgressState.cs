/*
 * Six progress stages, implicitly numbered from 0 (Init) to 5 (Done).
 */
namespace Res
{
    using UnityEngine;

    public enum ProgressState
    {
        Init,
        Load,
        Download,
        Copy,
        Decode,
        Done
    }
}
