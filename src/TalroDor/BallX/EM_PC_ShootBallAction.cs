/*
 * Optionally slides the player sideways to where the first ball of a shot lands. When the game
 * manager's isUsePlayerMove is off, every method returns at once and both offset properties give
 * 1. Otherwise each turn expects InitData, then StartShoot, then BallLanded for each landing ball,
 * then MoveToLandLocation. When the MoveToLandLocation tween completes, it stores the horizontal
 * offset from the start position and raises MoveDone.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TalroDor.BallX
{
    public class EM_PC_ShootBallAction
    {
        public UnityAction MoveDone;

        private bool _usePlayerMove;//是否使用ball横向移动
        private bool _startShootBall;//启动shootball
        private bool _landFirstBall;//是否已着陆第一个ball
        private bool _moveToLand;//是否已经移动到着陆位置
        private float _landLocation;//着陆位置
        private Transform _playerTrans;
        private RectTransform _playerRectTrans;
        private Vector2 _playerStartPosition;
        private float _scaleUI;
        private float _playerEndOffX;//横向移动结束时的偏移值
        public EM_PC_ShootBallAction(Transform playerTrans)
        {
            _playerTrans = playerTrans;
            _playerRectTrans = _playerTrans as RectTransform;
            // Screen width over a 720-pixel reference.
            _scaleUI = Screen.width / 720f;
            _playerStartPosition = new Vector2(_playerRectTrans.anchoredPosition.x, _playerRectTrans.anchoredPosition.y);
            _usePlayerMove = GameManager.GetInstance().isUsePlayerMove;
        }

        /// <summary>
        /// 偏移值 除以场景缩放 后的值
        /// </summary>
        public float playerOffsetXScale
        {
            get
            {
                // Undoes the scale applied when the offset was stored, giving anchored units: a
                // 90-unit move on a 1440-wide screen is stored as 180 and read back here as 90.
                return _usePlayerMove == false ? 1 : _playerEndOffX / _scaleUI;
            }
        }



        /// <summary>
        /// 横向移动偏移值
        /// </summary>
        public float playerOffsetX
        {
            get
            {
                return _usePlayerMove == false ? 1 : _playerEndOffX;
            }
        }

        //初始化数据
        public void InitData()
        {
            if (!_usePlayerMove) return;
            _startShootBall = false;
            // Starting at true keeps MoveToLandLocation idle until BallLanded has recorded a
            // landing.
            _moveToLand = true;
            _playerEndOffX = 0;

        }

        /// <summary>
        /// 重置player位置
        /// </summary>
        public void ResetPlayerLocation()
        {
            if (!_usePlayerMove) return;
            _playerRectTrans.anchoredPosition = new Vector2(_playerStartPosition.x, _playerStartPosition.y);
        }

        /// <summary>
        /// 开始射出ball
        /// </summary>
        public void StartShoot()
        {
            if (!_usePlayerMove) return;
            _startShootBall = true;
            _landFirstBall = false;
        }

        /// <summary>
        /// 设置着陆
        /// </summary>
        public void BallLanded(Transform landBall)
        {
            if (!_usePlayerMove) return;
            if (!_startShootBall) return;
            // Only the first ball to land after StartShoot sets the target; later landings are
            // ignored.
            if (_landFirstBall) return;
            _landFirstBall = true;
            _moveToLand = false;
            // A world-space x, matching the world-space DOMoveX used in MoveToLandLocation.
            _landLocation = landBall.position.x;
        }

        /// <summary>
        /// 移动到着陆位置
        /// </summary>
        public void MoveToLandLocation()
        {
            if (!_usePlayerMove) return;
            if (_moveToLand) return;
            _moveToLand = true;
            // A one-second move; the offset is read only after the tween completes.
            _playerTrans.DOMoveX(_landLocation, 1f).OnComplete(() =>
             {
                 _playerEndOffX = _playerRectTrans.anchoredPosition.x - _playerStartPosition.x;
                 _playerEndOffX *= _scaleUI;
                 if (MoveDone != null) MoveDone();
             });
        }


    }
}
