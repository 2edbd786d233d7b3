/*
 * Folder permission bits 0, 1 and 3 to 10, plus Role values that are unions of them; members can
 * refer to later members because C# resolves enum constants regardless of declaration order.
 */
using System;

namespace MAPI33.WellKnownValues
{
    [Flags] public enum PR_MEMBER_RIGHTS : uint
    {
        /// <summary>
        /// RoleNone is FolderVisible alone, 1024; RoleContributor adds CreateItems for 1026, and
        /// RoleReviewer adds ReadItems for 1025.
        /// </summary>
        RoleNone = (RightsFolderVisible),
        RoleContributor = (RightsFolderVisible | RightsCreateItems),
        RoleReviewer = (RightsFolderVisible | RightsReadItems),
        RoleNoneditingAuthor = (RightsFolderVisible | RightsReadItems | RightsDeleteOwn | RightsCreateItems),
        RoleAuthor = (RightsFolderVisible | RightsReadItems | RightsDeleteOwn | RightsCreateItems | RightsEditOwn),
        RolePublishAuthor = (RightsFolderVisible | RightsReadItems | RightsDeleteOwn | RightsCreateItems | RightsEditOwn | RightsCreateSubfolders),
        RoleEditor = (RightsFolderVisible | RightsReadItems | RightsDeleteOwn | RightsCreateItems | RightsEditOwn | RightsEditAll | RightsDeleteAll),
        RolePublishEditor = (RightsFolderVisible | RightsReadItems | RightsDeleteOwn | RightsCreateItems | RightsEditOwn | RightsEditAll | RightsDeleteAll | RightsCreateSubfolders),
        /// <summary>
        /// RoleOwner is RolePublishEditor, 1275, plus FolderContact 512 and FolderOwner 256, giving
        /// 2043.
        /// </summary>
        RoleOwner = ((uint)(RolePublishEditor | RightsFolderContact | RightsFolderOwner)),
        /// <summary>
        /// RightsAll totals 1531 and lacks FolderContact, so it differs from RoleOwner by exactly
        /// 512.
        /// </summary>
        RightsAll = (RightsEditAll | RightsDeleteAll | RightsDeleteOwn | RightsEditOwn | RightsCreateItems | RightsCreateSubfolders | RightsReadItems | RightsFolderOwner | RightsFolderVisible),
        RightsFolderVisible = ((uint)(1 << 10)),
        RightsFolderContact = ((uint)(1 << 9)),
        RightsFolderOwner = ((uint)(1 << 8)),
        RightsCreateSubfolders = ((uint)(1 << 7)),
        RightsDeleteAll = ((uint)(1 << 6)),
        RightsEditAll = ((uint)(1 << 5)),
        RightsDeleteOwn = ((uint)(1 << 4)),
        RightsEditOwn = ((uint)(1 << 3)),
        RightsCreateItems = ((uint)(1 << 1)),
        RightsReadItems = ((uint)(1 << 0)),
        RightsNone = (0),
    }
}
