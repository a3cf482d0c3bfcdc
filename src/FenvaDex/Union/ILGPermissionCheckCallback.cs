using UnityEngine;

namespace FenvaDex.Union
{
    /*
    * 授权检查回调
    */
    public interface ILGPermissionCheckCallback
    {
        /*
         * 授权回调
         * type:权限类型
         * isPermissionsAll:是否所有权限均已获取
         */
        void PermissionCallback(LGPermissionsCheckType type, bool isPermissionsAll);

        /*
         * 授权请求取消
         * isCancle:是否取消，true 取消
         */
        void PermissionAskCancle(bool isCancle);

    }
}
